/*
 * Loading screen with a fill bar and a random translated hint line. Showing it sets the start
 * trigger, activates the object and pauses when in battle; hiding sets the end trigger and hands
 * the deactivation to HideAfterAnimation after the current animation length. The progress setter
 * scales input so that 0.9 fills the bar.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// окно загрузки уровня
/// </summary>
public class UILevelLoader : WindowDialog, IUIProgrress, ITranslatable
{
    [Header("animator")]
    public GameObject loadingGroup;
    public Image fillingImage;
    public Image lightImage;
    [SerializeField]
    private Text textOnScreen;

    [Header("translate")]
    private string[] texts;

    protected override void Awake()
    {
        base.Awake();
        loadingGroup.SetActive(false);
        lightImage.enabled = true;
        // Picks a hint before the first show; an empty Loading group makes Random.Range(0, 0)
        // return 0 and the index throw.
        Translate();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    //окно закрыто/открыто 
    public override event Action<bool> ShowChanged;

    //включено/выключено окно
    public override bool IsShow
    {
        get { return base.IsShow; }
        set
        {
            // Setting the same value again returns early, so triggers and the event never fire
            // twice for one state.
            if (_isShow == value)
                return;

            //меняем состояние
            _isShow = value;

            //оповещаем подписчиков
            if (ShowChanged != null)
                ShowChanged(_isShow);

            //если окно должно стать дисплеей
            if (_isShow)
            {
                animator.SetTrigger("Loading start");
                gameObject.SetActive(true);
                //на паузу
                if (ApplicationManager.InBattleScene)
                    PauseManager.IsPaused = true;
            }
            else
            {
                animator.SetTrigger("Loading end");
                StartCoroutine(HideAfterAnimation(animator.GetCurrentAnimatorStateInfo(0).length));
            }
        }
    }

    public void Translate()
    {
        texts = UITranslate.TranslateGroup(TranslateType.Loading);

        // The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
        // come up.
        textOnScreen.text = texts[UnityEngine.Random.Range(0, texts.Length)];
    }



    public float progress
    {
        // The getter does not keep the set value; it always returns 0.
        get { return 0; }
        set
        {
            // Dividing by 0.9 makes 0.45 fill half the bar and 0.9 fill all of it.
            fillingImage.fillAmount = value / 0.9f;
        }
    }


    /// <summary>
    /// Empty override, so the inherited close action never runs for this window.
    /// </summary>
    public override void CloseButtonClick()
    {
        //нет кроме этого нет кнопки закрыть
    }
}
