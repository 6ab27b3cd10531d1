using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// окно "О игре"
/// </summary>
public class UIAboutWindow : WindowDialog
{
}
