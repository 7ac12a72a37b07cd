/*
 * Runs the in-round actions shared by the game UI: gold, the countdown, food refill, spending food
 * on soldiers and a timed buff, hero spawns and the round result. It holds no fields; all state
 * lives in the LevelController, DataManager and GameManager singletons and the UIGame panel, so a
 * new instance, as GameEnd creates, acts like any other. AutoGetFood fills
 * LevelController.curFood, while CreateSoldierAdd and Buff spend it and copy it to the food
 * slider.
 */
using DG.Tweening;
using MiniFramework;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CommonController
{
    /// <summary>
    /// 添加金币
    /// </summary>
    /// <param name="gold"></param>
    public void AddGold(int gold)
    {
        // Adds to the stored player gold, which goes down for a negative amount, and redraws the
        // gold label via UnitConvert.LongConvert; it does not save.
        UIGame uiGame = MonoSingleton<UIManager>.Instance.GetUI("UIGame").GetComponent<UIGame>();
        MonoSingleton<DataManager>.Instance.playerData.gold += gold;
        uiGame.txtGold.text = UnitConvert.LongConvert(MonoSingleton<DataManager>.Instance.playerData.gold);
    }

    /// <summary>
    /// Shows the level's time limit as mm:ss, then on each repeat decrements it, redraws the label
    /// and copies it to LevelController.nextTime; at zero it ends the round as a time-out loss.
    /// </summary>
    public Coroutine CountDown(MonoBehaviour mono, Text text)
    {
        int nextTime = MonoSingleton<LevelController>.Instance.levelInfo.time;
        // Example: a 125-second limit gives a TimeSpan of 2 min 5 s, shown as 02:05.
        TimeSpan ts = new TimeSpan(0, 0, nextTime);
        text.text = ts.Minutes.ToString("d2") + ":" + ts.Seconds.ToString("d2");
        return RepeatAction.Excute(mono, 1f, 1, MonoSingleton<LevelController>.Instance.levelInfo.time, () =>
        {
            nextTime--;
            ts = new TimeSpan(0, 0, nextTime);
            text.text = ts.Minutes.ToString("d2") + ":" + ts.Seconds.ToString("d2");
            // End reads nextTime for the win bonus, two gold per second left.
            MonoSingleton<LevelController>.Instance.nextTime = nextTime;
            if (nextTime <= 0)
            {
                End(true, true);
            }

        }
        );
    }

    /// <summary>
    /// 增加食物
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="slider"></param>
    public Coroutine AutoGetFood(MonoBehaviour mono, Slider slider, Text txt, Text rate)
    {
        // Each call restarts from the base starting food, discarding whatever was left.
        MonoSingleton<LevelController>.Instance.curFood = MonoSingleton<DataManager>.Instance.BaseFoodBegin();
        // 设定获得食物的时间
        rate.text = MonoSingleton<DataManager>.Instance.BaseFoodRenew() + "(s";
        // The slider's max doubles as the food cap, since the tick below clamps curFood to it.
        slider.maxValue = MonoSingleton<DataManager>.Instance.BaseFoodMax();
        slider.value = MonoSingleton<LevelController>.Instance.curFood;
        txt.text = ((int)slider.value).ToString();
        return RepeatAction.Excute(mono, 1, 0, -1
            , () =>
            {
                // The refill rate is per second. It ticks every frame, scaled by that frame's
                // time: at 2 per second and 0.02 s it adds 0.04.
                MonoSingleton<LevelController>.Instance.curFood += MonoSingleton<DataManager>.Instance.BaseFoodRenew() * Time.deltaTime;
                // With a cap of 100, 99.98 plus 0.04 is clamped to 100 rather than 100.02.
                if (MonoSingleton<LevelController>.Instance.curFood >= slider.maxValue)
                {
                    MonoSingleton<LevelController>.Instance.curFood = slider.maxValue;
                }
                slider.value = MonoSingleton<LevelController>.Instance.curFood;
                txt.text = ((int)slider.value).ToString();
            });
    }
    /// <summary>
    /// 增加士兵
    /// </summary>
    /// <param name="isRemote">是否远程  true--远程士兵 false--近战士兵</param>
    public void CreateSoldierAdd(UIGame uiGame, bool isRemote, int cost, Button bt)
    {
        //增加士兵减少粮食
        if (isRemote && MonoSingleton<LevelController>.Instance.curFood >= cost)
        {
            MonoSingleton<LevelController>.Instance.curFood -= cost;
            uiGame.sliderFood.value = MonoSingleton<LevelController>.Instance.curFood;
        }
        else if (!isRemote && MonoSingleton<LevelController>.Instance.curFood >= cost)
        {
            MonoSingleton<LevelController>.Instance.curFood -= cost;
            uiGame.sliderFood.value = MonoSingleton<LevelController>.Instance.curFood;
        }
        else
        {
            //播放暂时没能量创建士兵音效
            MonoSingleton<AudioManager>.Instance.PlaySound("Assets/Audios/音效wav/食物不够召唤音效.wav");
            // Returning skips the spawn, sound and effect, so a short attempt changes nothing but
            // plays the warning.
            return;
        }

        CreateSoldier(isRemote); //创建士兵
                                 //播放创建士兵音效
        MonoSingleton<AudioManager>.Instance.PlaySound("Assets/Audios/Sound_ClickSummon.wav");
        GameObject loadObj = MonoSingleton<ResManager>.Instance.Load<GameObject>("Assets/Effects/prefab/药丸.prefab");
        // The effect is parented to the clicked button and destroyed after one second.
        var effectObj = GameObject.Instantiate(loadObj, bt.transform);
        GameObject.Destroy(effectObj, 1f);
    }

    void CreateSoldier(bool isRemote)
    {
        string path = string.Empty;
        if (isRemote)
        {
            path = "Assets/Prefabs/Soldier/12001.prefab";
        }
        else
        {
            path = "Assets/Prefabs/Soldier/11001.prefab";
        }

        GameObject loadObj = MonoSingleton<ResManager>.Instance.Load<GameObject>(path);
        var obj = GameObject.Instantiate(loadObj);
        // A random offset of up to 0.2 on X and Z keeps soldiers spawned in a row from sitting
        // exactly on one point.
        float randomX = UnityEngine.Random.Range(-0.2f, 0.2f);
        float randomZ = UnityEngine.Random.Range(-0.2f, 0.2f);
        obj.transform.position = new Vector3(randomX, 0, randomZ) + MonoSingleton<LevelController>.Instance.levelInfo.playerGenPoint;
    }


    /// <summary>
    /// 游戏结束
    /// </summary>
    /// <param name="isFail"></param>
    public void End(bool isFail, bool isLostTime = false)
    {
        Debug.Log("end");
        //停止刷新逻辑
        Singleton<EventManager>.Instance.Dispatch("GameEnd");
        //打开结算面板
        if (isFail)
        {
            // isLostTime is read only on a loss; a win ignores it.
            if (isLostTime)
            {
                MonoSingleton<UIManager>.Instance.OpenUI("UIEndFailTime");
                MonoSingleton<AudioManager>.Instance.PlaySound("Assets/Audios/音效wav/时间到失败音效嘿嘿.wav");
            }
            else
            {
                MonoSingleton<UIManager>.Instance.OpenUI("UIEndFail");
                MonoSingleton<AudioManager>.Instance.PlaySound("Assets/Audios/音效wav/被敌人推失败嘿嘿嘿.wav");
            }
        }
        else
        {

            UIEndWin uiEndWin = MonoSingleton<UIManager>.Instance.OpenUI("UIEndWin").GetComponent<UIEndWin>();
            int enemyDeadNum = MonoSingleton<LevelController>.Instance.enemyDeadNum;
            // Win gold: one per enemy killed, two per enemy hero, two per second left, so 10
            // kills, 1 hero and 30 s give 10 + 2 + 60 = 72.
            int heroGold = MonoSingleton<LevelController>.Instance.enemyHeroDeadNum * 2;
            int timeGold = MonoSingleton<LevelController>.Instance.nextTime * 2;
            int gold = enemyDeadNum + heroGold + timeGold;
            MonoSingleton<DataManager>.Instance.playerData.gold += gold;
            uiEndWin.txtGold.text = $"{gold}";
            MonoSingleton<DataManager>.Instance.playerData.diamond += MonoSingleton<LevelController>.Instance.levelInfo.winDiamond;
            uiEndWin.txtDiamond.text = $"{MonoSingleton<LevelController>.Instance.levelInfo.winDiamond}";
            uiEndWin.rewardDiamond = MonoSingleton<LevelController>.Instance.levelInfo.winDiamond;
            uiEndWin.rewardGold = gold;
        }
        // On every outcome the buff timer is cleared and Save persists the rewards just added.
        MonoSingleton<GameManager>.Instance.buffTime = 0;
        MonoSingleton<DataManager>.Instance.Save();
    }

    /// <summary>
    /// 强化
    /// </summary>
    /// <param name="mono">启动协程者</param>
    /// <param name="bt">强化按钮</param>
    /// <param name="cost">耗费资源</param>
    public void Buff(MonoBehaviour mono, Button bt, int cost)
    {
        // Food is checked before anything else, so a failed attempt spends nothing and leaves the
        // button as it was.
        if (MonoSingleton<LevelController>.Instance.curFood < cost)
        {
            //播放暂时不够食物音效
            MonoSingleton<AudioManager>.Instance.PlaySound("Assets/Audios/音效wav/食物不够召唤音效.wav");
            return;
        }
        UIGame uiGame = MonoSingleton<UIManager>.Instance.GetUI("UIGame").GetComponent<UIGame>();
        MonoSingleton<LevelController>.Instance.curFood -= cost;
        uiGame.sliderFood.value = MonoSingleton<LevelController>.Instance.curFood;
        // The buff runs 15 ticks; GameManager.buffTime and the label count down together, 00:15 to
        // 00:00, and the second callback hands over to BuffEnd.
        int buffTime = 15;
        MonoSingleton<GameManager>.Instance.buffTime = buffTime;
        uiGame.buffState.GetComponentInChildren<Text>().text = "00:" + buffTime.ToString("d2");
        uiGame.buffState.SetActive(true);
        RepeatAction.Excute(mono, 1, 1, buffTime, () =>
        {
            buffTime--;
            MonoSingleton<GameManager>.Instance.buffTime = buffTime;
            uiGame.buffState.GetComponentInChildren<Text>().text = "00:" + buffTime.ToString("d2");
        }, () =>
       {
           BuffEnd(bt, uiGame.buffState);
       });

        // After a one-second delay the button slides to x 716 and is disabled at once, so it
        // cannot be pressed again until BuffEnd moves it back to 449.5 and re-enables it.
        bt.transform.DOLocalMoveX(716f, 0.5f).SetDelay(1f);
        bt.interactable = false;
        Singleton<EventManager>.Instance.Dispatch("BuffStart");
        GameObject loadObj = MonoSingleton<ResManager>.Instance.Load<GameObject>("Assets/Effects/prefab/药丸2.prefab");
        var effectObj = GameObject.Instantiate(loadObj, bt.transform);
        effectObj.transform.localPosition = new Vector3(35, 0, 0);
        GameObject.Destroy(effectObj, 1f);
        MonoSingleton<AudioManager>.Instance.PlaySound("Assets/Audios/音效wav/强化音效.wav");
    }
    void BuffEnd(Button bt, GameObject buffState)
    {
        // Undoes Buff's changes to the button, hides the timer and dispatches BuffEnd to match
        // BuffStart.
        bt.transform.DOLocalMoveX(449.5f, 0.5f);
        bt.interactable = true;
        buffState.SetActive(false);
        Singleton<EventManager>.Instance.Dispatch("BuffEnd");
    }

    public void CallHero()
    {
        // Spawns the hero at the player spawn point with identity rotation; unlike soldiers it
        // costs no food.
        GameObject heroPrefab = MonoSingleton<ResManager>.Instance.Load<GameObject>("Assets/Prefabs/Hero/3001.prefab");
        GameObject.Instantiate(heroPrefab, MonoSingleton<LevelController>.Instance.levelInfo.playerGenPoint, Quaternion.Euler(Vector3.zero));
    }


}
