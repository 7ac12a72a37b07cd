/*
 * Runs the in-game HUD. Reset shows the player's gold in shortened form and starts a countdown
 * coroutine and a food-refill coroutine through a new CommonController. A GameEnd event stops both
 * coroutines.
 */
using MiniFramework;
using UnityEngine;
using UnityEngine.UI;

public class UIGame : MonoBehaviour
{
    public Text txtGold;
    public Text txtTime;
    public Text txtFood;
    public Text txtRate;
    public Slider sliderFood;
    public GameObject buffState;
    Coroutine countDown;
    Coroutine autoGetFood;

    void Start()
    {
        //游戏结束时停止刷新逻辑
        Singleton<EventManager>.Instance.Regist("GameEnd", param => Stop());
        Reset();
    }

    public void Reset()
    {
        // Stopping first means a second Reset doesn't leave the earlier coroutines running beside
        // the new ones.
        Stop();
        CommonController commonController = new CommonController();
        txtGold.text = UnitConvert.LongConvert(MonoSingleton<DataManager>.Instance.playerData.gold);
        countDown = commonController.CountDown(this, txtTime);
        autoGetFood = commonController.AutoGetFood(this, sliderFood, txtFood, txtRate);
    }

    void Stop()
    {
        StopCoroutine(countDown);
        StopCoroutine(autoGetFood);
    }
}
