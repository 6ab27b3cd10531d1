using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Кнопка Carousel
/// </summary>
public class UIToggleButton : Translatable
{
	/// <summary> состояния конопки</summary>
	public enum ToggleState 
	{ 
		/// <summary>
		/// The order matters: Click treats anything below Select, that is Normal and Last, as
		/// selectable.
		/// </summary>
		Normal, 
		Last, 
		Select, 
		Disable, 
		Locked
	}
	/// <summary>
	/// Уровень для загрузки
	/// </summary>
	[Tooltip("Уровень для загрузки")]
	public int level;

	public ToggleState state;
	/// <summary> переключение состояния конопки</summary>
	public event Action<int> Clicked;

	[Header("Sprites")]
	/// <summary> спрайт обычного состояния</summary>
	public Sprite normalSprite;
	
	/// <summary> спрайт последнего состояния</summary>
	public Sprite lastSprite;
	
	/// <summary> спрайт разрешеного состояния</summary>
	public Sprite selectSprite;
	
	/// <summary> спрайт запрещенного состояния</summary>
	public Sprite disableSprite;
	
	/// <summary> спрайт заблокированого состояния</summary>
	public Sprite lockSprite;

	/// <summary> объект выпадающей цитаты </summary>
    [Space(10)]
	public UIOrganImage organ;

    /// <summary> аниматор </summary>
    private Animator animator;
    /// <summary> кнопка</summary>
    private Button button;
    /// <summary> изображения кнопки</summary>
    private Image image;
    /// <summary> текст </summary>
    private Text text;
    /// <summary> последняя кнопка</summary>
    private bool isLastLevel;
	/// <summary> ждем изменения анимации</summary>
    private bool waitAnimator;
	/// <summary> id текста органа</summary>
	public int organId;
	/// <summary> id текста активной кнопки</summary>
	public int activeId = 18;
	/// <summary> текст проигрываемой кнопки </summary>
	public string playText;

	/// <summary> текст непроигрываемой кнопки </summary>
	public string normalText;
    
    protected override void Awake()
    {
        base.Awake();
        // Animator, Button, Image and a child Text are all required on this object or its
        // children; a missing one throws later.
        animator = GetComponent<Animator>();//!!!одна из грязных мест кода
        button = GetComponent<Button>();
        image = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
    }

    private void Update()
    {
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        // The sprite is swapped partway through the click animation, past 45 percent of a state
        // tagged "animation".
        if (waitAnimator && info.IsTag("animation") && info.normalizedTime > 0.45f)
            UpdateImage();
    }

	/// <summary>
	/// выбор уровня
	/// </summary>
	public void Click()
    {
        if (Clicked != null)
            Clicked(level);
        
        // Disable and Locked keep their state on click; Normal and Last become Select.
        if (state < ToggleState.Select)
            state = ToggleState.Select;
        
        waitAnimator = true;
        animator.SetTrigger("Clicked");
    }

	/// <summary>
	/// установка состояния
	/// </summary>
	public void SetState(ToggleState s)
    {
        // Leaving Disable or Locked first restores interactivity and the label, so they are not
        // carried into the new state.
        if (state == ToggleState.Disable || state == ToggleState.Locked)
            button.interactable = text.enabled = true;
        
        state = s;
        
		// The label is chosen before the switch, so a Normal that becomes Last still shows
		// normalText.
		text.text = state == ToggleState.Select ? playText : normalText;
        switch (state)
        {
            // Once a button has been Last, later Normal requests stay Last until ResetToNormal
            // clears the flag.
            case ToggleState.Normal: if (isLastLevel) state = ToggleState.Last; break;
            case ToggleState.Last: isLastLevel = true; break;
            case ToggleState.Disable: button.interactable = false; break;
            case ToggleState.Locked: button.interactable = false; text.enabled = false; break;
        }

        if (organ != null)
            organ.SetActive(state == ToggleState.Select);
        
        UpdateImage();
    }

	/// <summary>
	/// сброс к обычному состоянию
	/// </summary>
	public void ResetToNormal()
    {
        // Clears the flag first; otherwise SetState would turn Normal back into Last.
        isLastLevel = false;
        SetState(ToggleState.Normal);
    }

	/// <summary>
	/// обновление спрайта
	/// </summary>
	private void UpdateImage()
    {
        switch (state)
        {
            case ToggleState.Normal: image.sprite = normalSprite; break;
            case ToggleState.Select: image.sprite = selectSprite; break;
            case ToggleState.Last: image.sprite = lastSprite; break;
            case ToggleState.Disable: image.sprite = disableSprite; break;
            default: image.sprite = lockSprite; break;
        }
        waitAnimator = false;
    }

    public override void Translate()
    {
        // Both labels come from the others group, by activeId and organId.
        playText = UITranslate.Translate(activeId, TranslateType.Others);
		normalText = UITranslate.Translate(organId, TranslateType.Others);
		// Reapplies the state so the label updates at once; skipped in edit mode, where Awake has
		// not cached the components.
		if (Application.isPlaying)
            SetState(state);
    }


}
