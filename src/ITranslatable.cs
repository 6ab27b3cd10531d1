// The game's interface of an object that refreshes its texts when the language changes.
public interface ITranslatable
{
    void Translate();
}
