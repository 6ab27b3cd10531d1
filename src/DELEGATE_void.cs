// The game's parameterless event type.
public delegate void DELEGATE_void();
