using MiniFramework;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The constructor redirects the console here, and Debug.Log writes to the console, so this
    /// writer collects everything a test logs.
    /// </summary>
    readonly StringWriter log = new();
    readonly CommonController common = new();
    /// <summary>
    /// It is looked up on each access, so after a scene load it finds or creates the new instance
    /// instead of holding a destroyed one.
    /// </summary>
    LevelController Level => MonoSingleton<LevelController>.Instance;

    public GameTests()
    {
        // Loading a scene destroys every GameObject, so the singletons are recreated when they are
        // next used.
        SceneManager.LoadScene("Game");
        // The save is deleted after the load, so the next DataManager that is created starts a new
        // player at level 1.
        File.Delete(Path.Combine(Application.persistentDataPath, "PlayerData.json"));
        Console.SetOut(log);
    }

    static Transform Open(string ui) => MonoSingleton<UIManager>.Instance.OpenUI(ui).transform;

    /// <summary>
    /// Gives false for a UI that was never opened, and true only while the opened UI is itself
    /// active.
    /// </summary>
    static bool Shown(string ui) => MonoSingleton<UIManager>.Instance.GetUI(ui)?.activeSelf == true;

    static UIGame OpenGame()
    {
        UIGame uiGame = Open("UIGame").GetComponent<UIGame>();
        // One 0.02 s frame runs UIGame's Start, which registers for GameEnd and calls Reset.
        Engine.Play(0.02f);
        return uiGame;
    }

    static T Add<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Splitting gives one more piece than the phrase's occurrences; a log holding it twice splits
    /// into three parts, so the count is 2.
    /// </summary>
    int Count(string text) => log.ToString().Split(text).Length - 1;

    [Fact]
    public void ButtonPulsesBackAndForthForever()
    {
        Transform button = Add<AnimButton>().transform;
        Engine.Play(11.25f);
        Assert.Equal(1.075f, button.localScale.x, 2);
    }

    [Fact]
    public void ModelSpinsThirtyDegreesASecond()
    {
        Transform model = Add<AnimModel>().transform;
        Engine.Play(2.5f);
        // Turning for 2.5 s at thirty degrees a second gives 75 degrees about y, checked to one
        // decimal place.
        Assert.Equal(75f, model.localEulerAngles.y, 1);
    }

    [Fact]
    public void PopPanelClosesAndPopsAgain()
    {
        Transform bg = Open("UIEndFail").GetChild(0);
        bg.parent.GetComponent<AnimPopPanel>().Close();
        Engine.Play(0.5f);
        Assert.False(Shown("UIEndFail"));
        // The cached panel is reopened, and the pop must replay from the start, leaving the
        // background at full scale and centred after 0.8 s.
        Open("UIEndFail");
        Engine.Play(0.8f);
        Assert.Equal((1f, 0f), (bg.localScale.x, bg.localPosition.x));
    }

    [Fact]
    public void PopPanelOvershootsThenCloses()
    {
        Transform bg = Open("UIEndWin").GetChild(0);
        Engine.Play(0.3f);
        // At 0.3 s the background is expected to overshoot to 1.1, before it is closed and shrinks
        // to 0.
        Assert.Equal(1.1f, bg.localScale.x, 3);
        Engine.Play(0.3f);
        bg.parent.GetComponent<AnimPopPanel2>().Close();
        Engine.Play(0.6f);
        Assert.Equal((0f, false), (bg.localScale.x, Shown("UIEndWin")));
    }

    [Fact]
    public void HouseIgnoresHitsDuringItsShake()
    {
        AnimHouse house = Add<AnimHouse>();
        Engine.Play(0.02f);
        house.Anima();
        // The second hit comes during the shake, so only one EnterBuilding is logged and one
        // effect is spawned.
        house.Anima();
        Assert.Equal((-90f, 1, "Target"), (GameObject.Find("GameEndEffect(Clone)").transform.localEulerAngles.x, Count("EnterBuilding"), house.gameObject.tag));
        Engine.Play(1.5f);
        // After 1.5 s the shake is over, isOK is set and the effect has been destroyed, so Find
        // returns null.
        Assert.Equal((1f, true, null), (house.transform.localScale.x, house.isOK, GameObject.Find("GameEndEffect(Clone)")));
    }

    [Fact]
    public void SceneMusicFollowsTheLoadedScene()
    {
        Add<BgMusicController>();
        Engine.Play(0.02f);
        SceneManager.LoadScene("Game");
        SceneManager.LoadScene("Hall");
        SceneManager.LoadScene("Login");
        // The log must show the Game load's track, then the Hall load's track, then Music stopped
        // for Login, with nothing after it.
        Assert.Matches("战斗内音乐[12].wav\\s+Music: .*合成界面音乐[12].wav\\s+Music stopped\\s+$", log.ToString());
    }

    [Fact]
    public void CameraMovesToTheNextLevelBeforeResettingIt()
    {
        UIGame uiGame = OpenGame();
        Transform camera = Add<CameraController>().transform;
        Engine.Play(0.02f);
        Assert.Equal(Level.levelInfo.cameraPos, camera.position);
        // Switching to level 2 before the event makes levelInfo, which reads the current level id,
        // return level 2's data.
        MonoSingleton<DataManager>.Instance.playerData.curLevelId = 2;
        Singleton<EventManager>.Instance.Dispatch("MoveCamera", Level.levelInfo.cameraPos);
        Engine.Play(2.98f);
        // About 3 s have passed since the start, so level 1's 90-second timer shows 90 - 3 =
        // 01:27.
        Assert.Equal("01:27", uiGame.txtTime.text);
        Engine.Play(0.02f);
        // One frame later, level 2's timer has been reset to 120 (02:00), and music has been
        // played once.
        Assert.Equal((Level.levelInfo.cameraPos, 120, "02:00", 1), (camera.position, Level.nextTime, uiGame.txtTime.text, Count("Music: ")));
    }

    [Fact]
    public void AddGoldShowsTheShortenedGold()
    {
        UIGame uiGame = OpenGame();
        common.AddGold(1500);
        // 1500 becomes 1.5 after one division by 1000; truncating to one decimal keeps 1.5, and
        // the unit is K.
        Assert.Equal("1.5K", uiGame.txtGold.text);
    }

    [Fact]
    public void CountDownTicksThenTimesOut()
    {
        UIGame uiGame = OpenGame();
        Engine.Play(1);
        // One second takes level 1's 90 down to 89, shown as 01:29.
        Assert.Equal(("01:29", 89), (uiGame.txtTime.text, Level.nextTime));
        Engine.Play(89);
        // 89 more seconds reach zero, so the time-out UI must be showing and its failure line
        // logged once.
        Assert.Equal((true, 1), (Shown("UIEndFailTime"), Count("时间到失败")));
    }

    [Fact]
    public void FoodRefillsUpToTheMax()
    {
        UIGame uiGame = OpenGame();
        Assert.Equal(("10", "2(s", 30f), (uiGame.txtFood.text, uiGame.txtRate.text, uiGame.sliderFood.maxValue));
        Engine.Play(1.5f);
        // 1.5 s later one more food has been added, so the label shows 11.
        Assert.Equal("11", uiGame.txtFood.text);
        Engine.Play(20);
        // Twenty more seconds would go past 30, but food is expected to stop at the max.
        Assert.Equal(30f, Level.curFood);
    }

    [Fact]
    public void SummonNeedsTheFoodThenPlacesTheSoldier()
    {
        UIGame uiGame = OpenGame();
        Button button = Add<Button>();
        // 11 costs more than the 10 food held, so nothing is spent and only the sound is logged.
        common.CreateSoldierAdd(uiGame, true, 11, button);
        Assert.Equal((10f, 1), (Level.curFood, Count("Sound: ")));
        // A cost of 4 is affordable, leaving 6 food.
        common.CreateSoldierAdd(uiGame, false, 4, button);
        Vector3 offset = GameObject.Find("11001(Clone)").transform.position - Level.levelInfo.playerGenPoint;
        // The soldier lands within 0.2 of the spawn point on x and z, at its exact height.
        Assert.True(Math.Abs(offset.x) <= 0.2f && offset.y == 0 && Math.Abs(offset.z) <= 0.2f);
        Assert.Equal((6f, 1, button.transform), (uiGame.sliderFood.value, Count("ClickSummon"), GameObject.Find("药丸(Clone)").transform.parent));
        Engine.Play(1);
        // The pill effect parented to the button is gone a second later.
        Assert.Null(GameObject.Find("药丸(Clone)"));
    }

    [Fact]
    public void WinRewardsKillsHeroesAndTimeLeftAndIsSaved()
    {
        OpenGame();
        MonoSingleton<GameManager>.Instance.buffTime = 9;
        Level.enemyDeadNum = 10;
        Level.enemyHeroDeadNum = 1;
        Level.nextTime = 30;
        common.End(false);
        UIEndWin win = Open("UIEndWin").GetComponent<UIEndWin>();
        // Ten kills, one hero and 30 s left are expected to give 72 gold and 5 diamonds, and the
        // buff time is cleared.
        Assert.Equal(("72", "5", 0), (win.txtGold.text, win.txtDiamond.text, MonoSingleton<GameManager>.Instance.buffTime));
        // After the reload a new DataManager reads the save file, which shows the rewards were
        // written to disk.
        SceneManager.LoadScene("Game");
        PlayerData player = MonoSingleton<DataManager>.Instance.playerData;
        Assert.Equal((72, 5), (player.gold, player.diamond));
    }

    [Fact]
    public void BuffNeedsTheFoodThenLastsFifteenTicks()
    {
        UIGame uiGame = OpenGame();
        Button button = Add<Button>();
        // 449.5 is the button's resting x, which it must return to when the buff ends.
        button.transform.localPosition = new Vector3(449.5f, 0, 0);
        int ended = 0;
        // The counter is registered on the shared EventManager, so it counts every BuffEnd
        // dispatched during this test.
        Singleton<EventManager>.Instance.Regist("BuffEnd", param => ended++);
        common.Buff(uiGame, button, 11);
        Assert.Equal((10f, 1), (Level.curFood, Count("Sound: ")));
        common.Buff(uiGame, button, 4);
        Assert.Equal(6f, Level.curFood);
        Engine.Play(1.5f);
        // 1.5 s in, the button has moved out to x 716 and is disabled, and the buff label shows 14
        // ticks left, 00:14.
        Assert.Equal((716f, "00:14", false), (button.transform.localPosition.x, uiGame.buffState.GetComponentInChildren<Text>().text, button.interactable));
        Engine.Play(14);
        // After 14 more seconds the button is back at 449.5 and enabled, the buff state is hidden,
        // and BuffEnd has fired once.
        Assert.Equal((449.5f, false, true, 1), (button.transform.localPosition.x, uiGame.buffState.activeSelf, button.interactable, ended));
    }

    [Fact]
    public void HeroAppearsAtTheSpawnPoint()
    {
        common.CallHero();
        // The hero is expected exactly at the current level's spawn point.
        Assert.Equal(Level.levelInfo.playerGenPoint, GameObject.Find("3001(Clone)").transform.position);
    }

    [Fact]
    public void OnlyAnEnemyInTheEndZoneEndsTheGameAndItsCountDown()
    {
        UIGame uiGame = OpenGame();
        GameEnd endZone = Add<GameEnd>();
        Engine.Play(1);
        BoxCollider other = Add<BoxCollider>();
        endZone.gameObject.SendMessage("OnTriggerEnter", other);
        // An untagged collider entering the zone must not end the game.
        Assert.False(Shown("UIEndFail"));
        other.gameObject.tag = "Enemy";
        endZone.gameObject.SendMessage("OnTriggerEnter", other);
        Engine.Play(3);
        // The timer stays at 01:29, the value it held when the Enemy entered, because GameEnd
        // stopped the countdown; the failure UI shows and its line is logged once.
        Assert.Equal(("01:29", true, 1), (uiGame.txtTime.text, Shown("UIEndFail"), Count("被敌人推失败")));
    }
}
