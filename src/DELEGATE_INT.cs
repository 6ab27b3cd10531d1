// The game's event type with one int.
public delegate void DELEGATE_INT(int value);
