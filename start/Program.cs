// The start program: runs the engine stand-in's player on build scene 0, reading commands from standard input.
using System.Reflection;

public static class Program
{
    public static int Main(string[] args)
    {
        Assembly.Load("Assembly-CSharp"); // the game's classes, for the scenes' and prefabs' component types
        return UnityEngine.Player.Main(args);
    }
}
