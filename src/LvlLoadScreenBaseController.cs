/*
 * Serves as the base for the level load dialogs. It exposes the description, name and picture as
 * properties that write straight to the assigned UI components and skip the write when a component
 * is missing. When its component is missing, the description or picture getter returns null, while
 * the name getter returns an empty string. Start logs a warning for each missing component before
 * the WindowDialog start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LvlLoadScreenBaseController : WindowDialog
{
    [Tooltip("назначить компонент отображения описания уровня")]
    [SerializeField]
    protected Text _description;

    [Tooltip("назначить компонент, отображающий название уровня")]
    [SerializeField]
    private Text _name;

    [Tooltip("назначить компонент, отображающий картинку для скролла")]
    [SerializeField]
    private Image _label;

    public string Description
    {
        get { return _description == null ? null : _description.text; }
        set { if (_description != null) { _description.text = value; } }
    }

    public Sprite Label
    {
        get { return _label == null ? null : _label.sprite; }
        set { if (_label != null) { _label.sprite = value; } }
    }

    public string Name
    {
        get { return _name == null ? string.Empty : _name.text; }
        set { if (_name != null) { _name.text = value; } }
    }

    public override void CloseButtonClick()
    {
        base.CloseButtonClick();
    }

    protected override void Start()
    {
        if(_description == null)
        {
            Debug.LogWarning("_description пуст");
        }

        if(_label == null)
        {
            Debug.LogWarning("_label пуст");
        }

        if(_name == null)
        {
            Debug.LogWarning("_name пуст");
        }

        base.Start();
    }
}
