/*
 * Shows a daily-reward panel with a row of day tiles, and either a claim button when a reward is
 * due or a countdown to the next one. Init must run first, because it builds the pool of coin
 * icons and the arrays that the coin animation reuses. Show fills in the tiles, then either
 * enables claiming or starts SetTimer ticking once a second. Claim pays the day's amount through
 * Reward and restarts a 24-hour countdown, and when that countdown passes zero SetTimer calls Show
 * again in the claimable state. GiftAnimation pays the coins: it flies the pooled icons to the
 * coin counter and adds each coin's share as it lands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HandyUtilities;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WeeklyReward : MonoBehaviour
{
    public GameObject[] toggles;
    public CanvasGroup group;
    public RectTransform coinIcon;
    private bool isShown;
    private RectTransform[] coins;
    private Vector2[] coinPositions;
    private float[] coinTimers;
    private float[] coinSpeeds;
    public AnimationCurve coinCurve;
    /// <summary>
    /// Size of the coin pool; the payout is split evenly across this many icons.
    /// </summary>
    private int cointCount = 10;
    private bool closing;
    private bool readyToReward;

    public bool characterReward { get; set; }
    public GameObject claimButton;
    public GameObject closeButton;
    public GameObject claimCharButton;
    private int claimDay;
    public Text levelText;
    public Text coinTextRB;
    public Text mins, secs, hours;
    public GameObject timers;
    private int dayz;
    private GameObject currentToggle;
    
    /// <summary>
    /// Must be called before Show or Reward: allocates the pooled coin icons, hidden and parented
    /// to the panel, and the per-coin arrays GiftAnimation reuses, then hides the panel.
    /// </summary>
    public void Init()
    {
        coins = new RectTransform[cointCount];
        for (int i = 0; i < cointCount; i++)
        {
            coins[i] = Instantiate(coinIcon);
            coins[i].gameObject.SetActive(false);
            coins[i].SetParent(transform);
        }

        coinPositions = new Vector2[cointCount];
        coinTimers = new float[cointCount];
        coinSpeeds = new float[cointCount];
        gameObject.SetActive(false);
    }

    private TimeSpan timer;
    private void SetTimer()
    {
        // Reached only once the count passes zero, e.g. 00:00:00 minus one second has a Seconds of
        // -1; the panel then reopens ready to claim and the repeating tick stops.
        if (timer.Seconds < 0)
        {
            Show(dayz, true, new TimeSpan(24, 0, 0));
            CancelInvoke();
        }else {
        	mins.text = timer.Minutes.ToString("00");
	        hours.text = timer.Hours.ToString("00");
	        secs.text = timer.Seconds.ToString("00");
	        timer -= new TimeSpan(0, 0, 0, 1, 0);
        }
    }

    public void Show(int days, bool reward25, TimeSpan timeTillNext)
    {
        dayz = days;
        timers.SetActive(!reward25);
        timer = timeTillNext;
        coinTextRB.text = Game.SaveData.coins.ToString();
        readyToReward = reward25;
        closing = false;
        gameObject.SetActive(true);
        // The countdown only ticks while nothing is claimable; otherwise Claim starts it later.
        if (!readyToReward)
            InvokeRepeating("SetTimer", 0, 1);
        // Tiles start at day min(days, 3): with days = 5 they read DAY 3 onward, and days 3 to 5
        // count as reached and show pink.
        int curDay = days < 3 ? days : 3;
        claimDay = days;
        for (int i = 0; i < (toggles.Length); i++)
        {
            GameObject toggle = toggles[i];
            Text dayText = toggle.transform.Find("dayText").GetComponent<Text>();

            Text coinText = toggle.transform.Find("coinText").GetComponent<Text>();

            dayText.text = "DAY " + (curDay + i);
            var previous = (curDay + i) < (days + 1);

            coinText.text = string.Format("{0}",GetRewardAmount(curDay + i));
            toggle.transform.Find("blue").gameObject.SetActive(!previous);
            toggle.transform.Find("pink").gameObject.SetActive(previous);
            toggle.transform.Find("character").gameObject.SetActive((curDay + i) == 5);
            // Ends up as the last reached tile.
            if (previous)
                currentToggle = toggle;
        }

        StartCoroutine(Showing(days));
        // Day 5 is claimed through the character button, and every other day through the plain
        // claim button.
        claimCharButton.SetActive(readyToReward && days == 5);
        claimButton.SetActive(readyToReward && !(days == 5));

        closeButton.SetActive(!readyToReward);
    }

    public void Claim()
    {
        if (readyToReward)
        {
            Game.Sound.Play(Game.Sound.coin);
            Reward(GetRewardAmount(claimDay));
            readyToReward = false;
            claimButton.SetActive(false);
            claimCharButton.SetActive(false); 
            closeButton.SetActive(true);
            timer = new TimeSpan(24, 0, 0);
            // Draws the first value at once; the repeat begins one second later so that value is
            // not counted down twice.
            SetTimer();
            InvokeRepeating("SetTimer", 1, 1);
            
            timers.SetActive(true);
        }
    }

    /// <summary>
    /// Every day, including any outside 1 to 7, pays 20.
    /// </summary>
    private int GetRewardAmount(int day)
    {
        switch (day)
        {
            case 1:
                return 20;
            case 2:
                return 20;
            case 3:
                return 20;
            case 4:
                return 20;
            case 5:
                return 20;
            case 6:
                return 20;
            case 7:
                return 20;
            default:
                return 20;
        }
    }

    IEnumerator Showing(int days)
    {
        group.alpha = 0;
        yield return new WaitForSeconds(0.5f);
        var target = 1;
        // Fades in at two alpha units per second, taking about half a second after the initial
        // delay.
        while (group.alpha != target)
        {
            group.alpha = Mathf.MoveTowards(group.alpha, target, Time.deltaTime * 2);
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
    }

    public void RewardWithCharacter()
    {
        Game.UI.startScreen.Hide();
        Game.UI.HideLogo();
        Game.UI.prizeMenu.freePrize = true;
        Game.UI.topBarRect.gameObject.SetActive(false);
        Game.UI.gameOverScreen.OnWinPrizePressed();
    }

    IEnumerator Closing()
    {
        while (group.alpha != 0)
        {
            group.alpha = Mathf.MoveTowards(group.alpha, 0, Time.deltaTime * 2);
            yield return null;
        }

        // Stops the SetTimer countdown only after the fade-out has finished.
        CancelInvoke();
        gameObject.SetActive(false);
    }

    public void Close()
    {
        // Keeps repeated presses from starting several fade-outs.
        if (closing) return;
        closing = true;
        StartCoroutine(Closing());
    }
    public void Reward(int amount)
    {
        if (characterReward)
        {
            Close();
            RewardWithCharacter();
        }
        // Run by the game, so closing the panel before the last coin lands does not stop it.
        else Game.Instance.StartCoroutine(GiftAnimation(amount));
    }

    IEnumerator GiftAnimation(int total = 100)
    {
        Game.Sound.Play(Game.Sound.coin);
        yield return null;

        var coinStartPoint = transform.position;
        var coinEndPoint = coinIcon.position;
        for (int i = 0; i < cointCount; i++)
        {
            // Each coin first scatters to its own random point offset from the panel.
            coinPositions[i] = (Vector2) coinStartPoint + Geometry.RandomVector2(10, 100);
            coinTimers[i] = 0;
            // The int overload excludes the maximum, so speeds run from 8 to 11 and each flight to
            // the counter takes roughly a tenth of a second.
            coinSpeeds[i] = Random.Range(8, 12);
        }

        foreach (var c in coins)
        {
            c.gameObject.SetActive(true);
            c.position = coinStartPoint;
        }

        var t = 0f;
        while (t < 1f)
        {
            // The scatter lasts about a third of a second; lerping from the current position with
            // a growing t eases each coin toward its point.
            t += Time.deltaTime * 3;
            for (int i = 0; i < cointCount; i++)
            {
                var c = coins[i];
                var p = coinPositions[i];
                c.position = Vector3.Lerp(c.position, p, t);
            }

            yield return null;
        }

        // Coins fly to the counter one after another, each waiting for the previous one to land.
        for (int i = 0; i < cointCount; i++)
        {
            var c = coins[i];
            while (coinTimers[i] < 1)
            {
                coinTimers[i] += Time.deltaTime * coinSpeeds[i];
                var curveValue = coinCurve.Evaluate(coinTimers[i]);
                c.position = Vector3.Lerp(c.position, coinEndPoint, curveValue);
                yield return null;
            }

            c.gameObject.SetActive(false);
            // Integer share per coin: with 20 over 10 coins, each landing adds 2.
            Game.coins += total / cointCount;
            coinTextRB.text = Game.coins.ToString();
            yield return null;
        }

        // Saved once, after the last coin has been paid.
        Game.SaveGame();
    }
}
