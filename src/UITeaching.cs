using UnityEngine;
using UnityEngine.UI;

public class UITeaching : WindowDialog
{
    #region inspector

    [SerializeField]
    Image image;

    #endregion

    short indexActiveSprite = 0;

    protected override void Start()
    {
        base.Start();
        // The first sprite is loaded here and then loaded again by ShowNextImage, which leaves the
        // index at 1.
        image.sprite = Resources.Load<Sprite>(ResourceLoader.TutorialSprites[(int)ApplicationManager.CurrentPlayingBattleLvl][indexActiveSprite]);

        // The game stays paused for the whole tutorial; closing it, by the exit button or after the
        // last image, unpauses it.
        PauseManager.IsPaused = true;
        ShowNextImage();
    }

    public void ShowNextImage()
    {
        //если просмотрено все изображения скрываем данный диалог
        if (indexActiveSprite == ResourceLoader.TutorialSprites[(int)ApplicationManager.CurrentPlayingBattleLvl].Length) IsShow = false;

        if (indexActiveSprite < ResourceLoader.TutorialSprites[(int)ApplicationManager.CurrentPlayingBattleLvl].Length)
            image.sprite = Resources.Load<Sprite>(ResourceLoader.TutorialSprites[(int)ApplicationManager.CurrentPlayingBattleLvl][indexActiveSprite]);

        indexActiveSprite++;
    }

    public void OnClickButtonExit()
    {
        PauseManager.IsPaused = false;
        IsShow = false;
    }
}
