using Facebook.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

// окно вирусности
[RequireComponent(typeof(FaceBookPost))]
public class UiViralityWindow : WindowDialog, ITranslatable
{
    // обратный колбэк при закрытии окна
    private Action callBack;
    [SerializeField]
    private Text title;
    // текст
    [SerializeField]
    private InputField inputText;
    // картинка для публикации
    [SerializeField]
    private Image promoImage;
    // список ссылок на картинки для публикации в фейсбук на английском языке.
    // Номер картинки совпадает с номером уровня, после прохождения которого была вызвана функция публикации 
    [SerializeField]
    private string[] referencesToPictures;
    // массивы текстов на разных языках
    private string[] titles;
    private string[] texts;

    /// <summary>
    /// Facebook events are bound only while the window is enabled, and only if the FaceBookPost
    /// instance exists.
    /// </summary>
    private void OnEnable()
    {
        if (FaceBookPost.i != null)
        {
            FaceBookPost.i.OnCallBackPost += i_OnCallBackPost;
            FaceBookPost.i.OnIniteSuccess += OnInitFB;
            FaceBookPost.i.OnSuccessLogin += OnLoginFB;

        }
    }

    private void OnDisable()
    {
        // Coroutines stop on disable, as well as the Facebook events being unbound.
        StopAllCoroutines();
        if (FaceBookPost.i != null)
        {
            FaceBookPost.i.OnCallBackPost -= i_OnCallBackPost;
            FaceBookPost.i.OnIniteSuccess -= OnInitFB;
            FaceBookPost.i.OnSuccessLogin -= OnLoginFB;
        }
    }

    protected override void Start()
    {
        base.Start();
        // This window does not control the pause.
        pauseControl = false;
        if (title == null || inputText == null || promoImage == null)
            Debug.LogError("component is null");

        Translate();
        // определяем номер текущего законченного уровня.
        byte currentLevel = ApplicationManager.CurrentPlayingBattleLvl;

            // Falls back to entry 0 when a level has no text or banner of its own; an empty array
            // still throws, and the exception is logged.
            try
            {
            // подгружаем тексты соответствующие этому уровню и ставим картинку из соответствующей директории
            title.text = (titles.Length > currentLevel) ? titles[currentLevel] : titles[0];
            inputText.text = (texts.Length > currentLevel) ? texts[currentLevel] : texts[0];

            string path = (ResourceLoader.ViralityBannerSprites.Length > currentLevel) ? ResourceLoader.ViralityBannerSprites[currentLevel] : ResourceLoader.ViralityBannerSprites[0];
            Sprite sprite = Resources.Load<Sprite>(path);
            if (sprite != null)
                promoImage.sprite = sprite;
        }
        catch (Exception e)
            {
                Debug.LogException(e);
            }

    }

    // закрытие окна по нажатию кнопки
    public override void CloseButtonClick()
    {
        // Setup must be called before closing; a null callBack throws here.
        callBack.Invoke();
        base.CloseButtonClick();
    }

    // нажатие кнопки поделиться
    public void SubmitClick()
    {
        
        // Chain: init if needed, then login, then post; each step continues from the event
        // handlers.
        if (FaceBookPost.IsInitialized)
            OnInitFB();
        else
            FaceBookPost.i.CallFBInit();

        FlurryManager.FacebookShareClick();
    }

    // установка колбэка
    public void Setup(Action _callBack)
    {
        callBack = _callBack;
    }

    public void Translate()
    {
        titles= UITranslate.TranslateGroup(TranslateType.ViralityTitle);
        texts = UITranslate.TranslateGroup(TranslateType.ViralityText);
    }

    #region FB
    //публикация данных на фейсбук


    #region private methods

    private void Post(string text)
    {
        FaceBookPost.LinkName = "NanoMedix";
        FaceBookPost.LinkCaption = "Join the game";
        FaceBookPost.LinkDescription = text;

        FaceBookPost.referenceToPicture = referencesToPictures[ApplicationManager.CurrentPlayingBattleLvl];

        FaceBookPost.i.CallFBPost();
    }

    private void OnInitFB()
    {
        if (FaceBookPost.IsLoggedIn)
            OnLoginFB();
        else
            FaceBookPost.i.CallFBLogin();
    }

    private void OnLoginFB()
    {
        Post(inputText.text);
    }

    // колбэк события публикации сообщения
    private void i_OnCallBackPost(FaceBookPost.TypeCallBackPost type, string strResult)
    {
        Debug.Log("facebook post type = " + type + " result = " + strResult);

        // если публикация прошла успешно
        if (type == FaceBookPost.TypeCallBackPost.success)
        {
            // считаем бонус - номер уровня, умноженный на коэффициент сложности
            int immunitValue = (ApplicationManager.CurrentPlayingBattleLvl + 1) * (byte)ApplicationManager.SelectedGameMode;
            // начисляем его игроку.
            Profile.donateMoney += immunitValue;
            if (Money.i != null)
            {
                Debug.Log("Money.i.currentRevard = " + Money.i.currentRevard + " immunitValue = " + immunitValue);
                Money.i.currentRevard += immunitValue;
                Debug.Log("Money.i.currentRevard = " + Money.i.currentRevard);
            }
        }
        
        Debug.Log("typeFB = " + type);

        // The callback runs on every result, not just success, so the caller's buttons are always
        // unlocked again.
        if (callBack != null)
            callBack();
    }
    #endregion
    #endregion
}
