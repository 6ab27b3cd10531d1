/*
 * Keeps one current screen: ShowScreen hides the previous screen, instantiates the requested
 * window and shows it, while ShowDialog only instantiates and leaves currentScreen alone.
 * InitLevel shows the teaching screen only in battle, on easy, when tutorial sprites exist for the
 * level and it is not a replay; otherwise ShowMainScreen picks a screen by level type.
 * DialogClosed falls back to the main screen when none is current or the current one closed,
 * unless a load is running.
 */
using UnityEngine;

public class UIManager
{
    //Текущий активный экран
    private UIBaseScreen currentScreen;

    public void InitLevel()
    {
        // Any one failing tutorial condition goes to the main screen; a replay of an easy level
        // with tutorial sprites, for example, skips teaching.
        if (!ApplicationManager.InBattleScene || !ResourceLoader.TutorialSprites.ContainsKey((int)ApplicationManager.CurrentPlayingBattleLvl) || ApplicationManager.SelectedGameMode != LvlState.easy || LevelSaver.currentLevel.IsRePlay)
        {
            ShowMainScreen();
        }
        else
        {
            ApplicationManager.Instance.UIManager.ShowScreen<UITeaching>();
        }

    }

    //показать главное окно для текущего уровня
    private void ShowMainScreen()
    {
        switch (ApplicationManager.CurrentTypeLevel)
        {
            case TypeLevel.mainMenu:
                this.ShowScreen<UIMainMenu>();
                break;
            case TypeLevel.infiniteLevelMap:
                this.ShowScreen<InfiniteModeMenuController>();
                break;
            case TypeLevel.standartLevelMap:
                this.ShowScreen<NormalModeMenuController>();
                break;
            case TypeLevel.battle:
                this.ShowScreen<UIBattleInterface>();
                break;
            // Unlisted level types show nothing and keep the current screen.
            default:
                break;
        }
    }

    // диалог закрыт
    public void DialogClosed(UIBaseScreen dialog)
    {
        // если нет главного окна или главное окно равно закрытому диалогу
        if (currentScreen == null || currentScreen == dialog)
        {
            // если новая загрузка уровня не идет
            if (!LevelLoader.InLoading)
            {
                ShowMainScreen();
            }
        }
    }

    public T ShowScreen<T>() where T : UIBaseScreen
    {
        //скрыть текущий
        if (currentScreen != null)
            currentScreen.IsShow = false;

        //создать новый
        currentScreen = ResourceLoader.InstantiateWindows<T>() as UIBaseScreen;

        //показать новый
        if (currentScreen != null)
            currentScreen.IsShow = true;

        // If instantiation yields null, currentScreen becomes null and nothing is hidden on the
        // next ShowScreen call.
        return currentScreen as T;
    }

    public T ShowDialog<T>() where T : UIBaseScreen
    {
        // The dialog is not stored in currentScreen, so the current screen stays shown beneath it.
        UIBaseScreen dialog = ResourceLoader.InstantiateWindows<T>() as UIBaseScreen;
        return dialog as T;
    }

}
