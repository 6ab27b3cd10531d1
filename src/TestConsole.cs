// The game's debug console, created only in debug builds from "testObjects/TesterConsole".
using UnityEngine;

/// <summary>
/// Debug/cheat console. No member is used yet.
/// </summary>
public class TestConsole : MonoBehaviour
{
}
