/*
 * Shows one level's button in the infinite-mode menu: an Animator bool switches the button between
 * its locked and unlocked look, and a text and an icon show the frag count only while the button
 * is unlocked. Assigning a new value to Locked or Frags re-applies the whole display through
 * UpdateState, and assigning the current value does nothing. Start uses the Animator on the same
 * GameObject when none is assigned, disables this component if there is none, and then applies the
 * initial state.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfiniteModeButtonController : MonoBehaviour
{
    [Tooltip("аниматор самой кнопки")]
    [SerializeField]
    private Animator _buttonAnimator;

    [Tooltip("компонент, отображающий количество фрагов")]
    [SerializeField]
    private Text _fragText;

    [Tooltip("компонет, отрисовывающий иконку фрагов")]
    [SerializeField]
    private Image _fragImage;

    /// <summary>
    /// Starts locked, so the frag text and icon stay hidden until something unlocks the button.
    /// </summary>
    private bool _locked = true;
    private const string AnimatorUnlocked = "unlocked";
    public bool Locked {
        get { return _locked; }
        set {
            if (_locked == value) {
                return;
            }
            _locked = value;
            UpdateState();
        }
    }

    /// <summary>
    /// Starting at -1 means a first assignment of 0 still counts as a change and refreshes the
    /// display.
    /// </summary>
    private int _frags = -1;
    public int Frags
    {
        get { return _frags; }
        set {
            if(_frags == value) {
                return;
            }
            _frags = value;
            UpdateState();
        }
    }

    /// <summary>
    /// Calls made before Start has run need _buttonAnimator assigned in the Inspector, because the
    /// GetComponent lookup happens only in Start.
    /// </summary>
    private void UpdateState()
    {
        _buttonAnimator.SetBool(AnimatorUnlocked, !Locked);

        if(!Locked)
        {
            if(_fragText != null)
            {
                _fragText.enabled = true;
                _fragText.text = Frags.ToString();
            }
            if(_fragImage != null)
            {
                _fragImage.enabled = true;
            }
        }
        else
        {
            if (_fragImage != null)
            {
                _fragImage.enabled = false;
            }
            if(_fragText != null)
            {
                _fragText.enabled = false;
            }
        }
    }

    void Start()
    {
        if(_buttonAnimator == null)
        {
            Debug.LogWarning("_buttonAnimator пуст, придется искать");
            _buttonAnimator = GetComponent<Animator>();
            if(_buttonAnimator == null)
            {
                Debug.LogError("компонент Animator для _buttonAnimator не был найден");
                enabled = false;
                return;
            }
        }

        if(_fragText == null)
        {
            Debug.LogWarning("_fragText пуст");
        }

        if(_fragImage == null)
        {
            Debug.LogWarning("_fragImage пуст");
        }

        UpdateState();
    }

    [ContextMenu("Test set locked")]
    public void TestSetLocked()
    {
        Locked = true;
    }

    [ContextMenu("Test set unlocked")]
    public void TestSetUnlocked()
    {
        Locked = false;
    }

    /// <summary>
    /// From the initial -1, the first use gives 99 rather than 100.
    /// </summary>
    [ContextMenu("Test add 100 frags")]
    public void TestAdd100Frags()
    {
        Frags += 100;
    }

    [ContextMenu("Test sub 100 frags")]
    public void TestSub100Frags()
    {
        Frags -= 100;
    }
}
