/*
 * Defines achievement kinds that each compare one ApplicationPrefs statistic with a fixed
 * threshold, and a static table that builds them in a fixed order. The base constructor hands out
 * sequential IDs from a static counter, and each subclass constructor links the previous instance
 * of its own subclass to the new one through nextID, giving one chain per kind from easier to
 * harder. checkAchievements walks the IDs listed in ApplicationPrefs.CurrentAchievements and tests
 * those whose checkSite matches the caller. It marks each success achieved and passes its nextID
 * to setAchievementCompleted, repeating passes until one awards nothing.
 */
using UnityEngine;

public abstract class Achievement
{
    /// <summary>
    /// Each constructor takes the current value as its ID and then increments it, so the first
    /// achievement built gets 0. IDs equal positions in AchievementManager.achievements only while
    /// that table is the first and only place achievements are constructed.
    /// </summary>
    public static int totalID;
    
    public int ID;
    /// <summary>
    /// -1 marks the end of a chain; it is overwritten when a later instance of the same subclass is
    /// constructed.
    /// </summary>
    public int nextID;
    public string messageID;
    public string messageDesc;
    public int prize;
    public ACHIEVEMENT_TYPE type;
    /// <summary>
    /// Defaults to INGAME in the base constructor; some subclass constructors overwrite it
    /// afterwards, since their bodies run after the base body.
    /// </summary>
    public ACHIEVEMENT_CHECK_SITE checkSite;

    public Achievement(int _prize, MESSAGE msgID)
    {
        ID = totalID;
        totalID++;
        nextID = -1;
        prize = _prize;
        messageID = Messages.localize(msgID);
        checkSite = ACHIEVEMENT_CHECK_SITE.INGAME;
        // init() is a virtual call made before the subclass constructor body runs, so an override
        // must not rely on subclass fields, which still hold their defaults here.
        init();
    }

    /// <summary>
    /// Chains to the two-argument constructor first, so the ID, checkSite and init() are already
    /// set when the description is stored.
    /// </summary>
    public Achievement(int _prize, MESSAGE msgID, MESSAGE msgDesc) : this(_prize, msgID)
    {
        messageDesc = Messages.localize(msgDesc);
    }

    public static string ACHIEVEMENT_ICON_BASEPATH = "achievementIcons/";

    public abstract void init();

    public abstract bool check();

    public abstract float progress();
}

public class Distance: Achievement
{
    /// <summary>
    /// Static per subclass, so each kind keeps its own chain tail; a new Distance links only to the
    /// previous Distance.
    /// </summary>
    private static Distance last = null;
    private float distance;

    /// <summary>
    /// Uses the base constructor without a description because the description is built below with
    /// a format argument.
    /// </summary>
    public Distance(int _prize, MESSAGE msgID, MESSAGE msgDesc, float d): base(_prize, msgID)
    {
        if (last != null)
        {
            last.nextID = ID;
        }

        last = this;
        distance = d;
        // The localized text is used as a format string whose placeholder receives
        // Localize.getMetric().
        messageDesc = string.Format(Messages.localize(msgDesc), Localize.getMetric());
    }

    public override void init()
    {
        type = ACHIEVEMENT_TYPE.distance;
    }

    public override bool check()
    {
        // Tests the current round's distance, while progress() reports the best single round
        // recorded.
        if(ApplicationPrefs.RoundDistance >= distance)
        {
            return true;
        }

        return false;
    }

    public override float progress()
    {
        // Percentage of the threshold, e.g. a best of 50 against 200 gives 25; it can exceed 100
        // once the threshold is passed.
        return ApplicationPrefs.MaxDistanceInOneRound * 100 / distance;
    }
}

public class Height : Achievement
{
    private static Height last = null;
    private float height;

    public Height(int _prize, MESSAGE msgID, MESSAGE msgDesc, float d) : base(_prize, msgID, msgDesc)
    {
        if (last != null)
        {
            last.nextID = ID;
        }

        last = this;
        height = d;
    }

    public override void init()
    {
        type = ACHIEVEMENT_TYPE.height;
    }

    public override bool check()
    {
        if (ApplicationPrefs.RoundHeight >= height)
        {
            return true;
        }

        return false;
    }

    public override float progress()
    {
        return ApplicationPrefs.MaxHeightInOneRound * 100 / height;
    }
}

public class Launch : Achievement
{
    private static Launch last = null;
    private int launch;

    public Launch(int _prize, MESSAGE msgID, MESSAGE msgDesc, int l) : base(_prize, msgID, msgDesc)
    {
        if (last != null)
        {
            last.nextID = ID;
        }

        last = this;
        launch = l;
        // END means this kind is tested only when checkAchievements is called with END, not during
        // play.
        checkSite = ACHIEVEMENT_CHECK_SITE.END;
    }

    public override void init()
    {
        type = ACHIEVEMENT_TYPE.launch;
    }

    public override bool check()
    {
        if (ApplicationPrefs.TotalRounds >= launch)
        {
            return true;
        }

        return false;
    }

    public override float progress()
    {
        // Both operands are int, so the division truncates before conversion to float: 7 rounds
        // against 500 gives 700 / 500 = 1, not 1.4. A zero target would throw rather than return
        // infinity.
        return ApplicationPrefs.TotalRounds * 100 / launch;
    }
}

public class AdvanceWithoutGadgets : Achievement
{
    private static AdvanceWithoutGadgets last = null;
    private float distance;

    public AdvanceWithoutGadgets(int _prize, MESSAGE msgID, MESSAGE msgDesc, float d) : base(_prize, msgID, msgDesc)
    {
        if (last != null)
        {
            last.nextID = ID;
        }

        last = this;
        distance = d;
        messageDesc = string.Format(Messages.localize(msgDesc), Localize.getMetric());
    }

    public override void init()
    {
        type = ACHIEVEMENT_TYPE.advanceWithoutGadgets;
    }

    public override bool check()
    {
        // Passes when the distance recorded in RoundLastUsedItemDistance reaches the threshold.
        if (ApplicationPrefs.RoundLastUsedItemDistance >= distance)
        {
            return true;
        }

        return false;
    }

    public override float progress()
    {
        return ApplicationPrefs.MaxDistanceWithoutGadgetsInOneRound * 100 / distance;
    }
}

public class TimeFlying : Achievement
{
    private static TimeFlying last = null;
    private float time;

    public TimeFlying(int _prize, MESSAGE msgID, MESSAGE msgDesc, float t) : base(_prize, msgID, msgDesc)
    {
        if (last != null)
        {
            last.nextID = ID;
        }

        last = this;
        time = t;
    }

    public override void init()
    {
        type = ACHIEVEMENT_TYPE.timeFlying;
    }

    public override bool check()
    {
        if (ApplicationPrefs.RoundTime >= time)
        {
            return true;
        }

        return false;
    }

    public override float progress()
    {
        return ApplicationPrefs.MaxTimeFlyingInOneRound * 100 / time;
    }
}

public class Landing : Achievement
{
    private static Landing last = null;
    private int landing;

    public Landing(int _prize, MESSAGE msgID, MESSAGE msgDesc, int l) : base(_prize, msgID, msgDesc)
    {
        if (last != null)
        {
            last.nextID = ID;
        }

        last = this;
        landing = l;
        checkSite = ACHIEVEMENT_CHECK_SITE.END;
    }

    public override void init()
    {
        type = ACHIEVEMENT_TYPE.landing;
    }

    public override bool check()
    {
        if (ApplicationPrefs.TotalStandRounds >= landing)
        {
            return true;
        }

        return false;
    }

    public override float progress()
    {
        // Integer percentage as in Launch, e.g. 3 landings against 10 gives 30.
        return ApplicationPrefs.TotalStandRounds * 100 / landing;
    }
}

public class SpendCoins : Achievement
{
    private static SpendCoins last = null;
    private int coins;

    public SpendCoins(int _prize, MESSAGE msgID, MESSAGE msgDesc, int c) : base(_prize, msgID, msgDesc)
    {
        if (last != null)
        {
            last.nextID = ID;
        }

        last = this;
        coins = c;
        // EXTRA is the one site for which checkAchievements never shows the achievement message,
        // even with a prize.
        checkSite = ACHIEVEMENT_CHECK_SITE.EXTRA;
    }

    public override void init()
    {
        type = ACHIEVEMENT_TYPE.spendCoins;
    }

    public override bool check()
    {
        if (ApplicationPrefs.MoneySpend >= coins)
        {
            return true;
        }

        return false;
    }

    public override float progress()
    {
        return ApplicationPrefs.MoneySpend * 100 / coins;
    }
}

public class Stage: Achievement
{
    private static Stage last = null;
    private float distance;

    /// <summary>
    /// Prize 0: checkAchievements shows no message for it and getAchievedButNoExchanged does not
    /// count it.
    /// </summary>
    public Stage(MESSAGE msgID, int s) : base(0, msgID)
    {
        if (last != null)
        {
            last.nextID = ID;
        }

        last = this;
        // The threshold is a distance derived from the stage number by CowData, not the stage
        // number itself.
        distance = CowData.calculateDistanceByStage(s);
        checkSite = ACHIEVEMENT_CHECK_SITE.END;
    }

    public override void init()
    {
        type = ACHIEVEMENT_TYPE.stage;
    }

    public override bool check()
    {
        if (ApplicationPrefs.RoundDistance >= distance)
        {
            // A side effect of a successful check: each true result adds one unlocked cow, so
            // calling check() again after success would add another.
            ApplicationPrefs.UnblockedCow++;
            return true;
        }

        return false;
    }

    public override float progress()
    {
        // Always 0, so stage achievements report no progress.
        return 0f;
    }
}


public static class AchievementManager
{
    /// <summary>
    /// Order sets the IDs: entries of each kind appear in rising threshold order, so every chain
    /// runs from easiest to hardest. Inserting an entry shifts the ID of everything after it, and
    /// those IDs are what ApplicationPrefs stores.
    /// </summary>
    public static readonly Achievement[] achievements = {  
        new Distance(50, MESSAGE.ACHIEVE_DISTANCE_1,  MESSAGE.ACHIEVE_DISTANCE_1_DESC, 100f),
        new Height(50, MESSAGE.ACHIEVE_HEIGHT_1,  MESSAGE.ACHIEVE_HEIGHT_1_DESC, 100f),
        new Launch(50, MESSAGE.ACHIEVE_LAUNCH_1,  MESSAGE.ACHIEVE_LAUNCH_1_DESC, 1),
        new AdvanceWithoutGadgets(50, MESSAGE.ACHIEVE_ADVANCE_WITHOUT_GADGETS_1,  MESSAGE.ACHIEVE_ADVANCE_WITHOUT_GADGETS_1_DESC, 200f),
        new TimeFlying(50, MESSAGE.ACHIEVE_TIME_FLYING_1,  MESSAGE.ACHIEVE_TIME_FLYING_1_DESC, 60f),
        new Landing(50, MESSAGE.ACHIEVE_LANDING_1,  MESSAGE.ACHIEVE_LANDING_1_DESC, 1),
        new SpendCoins(50, MESSAGE.ACHIEVE_SPEND_COINS_1,  MESSAGE.ACHIEVE_SPEND_COINS_1_DESC, 1),

        new Stage(MESSAGE.ACHIEVE_STAGE_1, 1),

        new Distance(75, MESSAGE.ACHIEVE_DISTANCE_2,  MESSAGE.ACHIEVE_DISTANCE_2_DESC, 200f),
        new Distance(150, MESSAGE.ACHIEVE_DISTANCE_3,  MESSAGE.ACHIEVE_DISTANCE_3_DESC, 500f),
        new Distance(250, MESSAGE.ACHIEVE_DISTANCE_4,  MESSAGE.ACHIEVE_DISTANCE_4_DESC, 1000f),
        new Distance(1000, MESSAGE.ACHIEVE_DISTANCE_5,  MESSAGE.ACHIEVE_DISTANCE_5_DESC, 2000f),
        new Distance(2500, MESSAGE.ACHIEVE_DISTANCE_6,  MESSAGE.ACHIEVE_DISTANCE_6_DESC, 5000f),
        new Distance(5000, MESSAGE.ACHIEVE_DISTANCE_7,  MESSAGE.ACHIEVE_DISTANCE_7_DESC, 10000f),
        new Distance(10000, MESSAGE.ACHIEVE_DISTANCE_8,  MESSAGE.ACHIEVE_DISTANCE_8_DESC, 20000f),
        new Distance(25000, MESSAGE.ACHIEVE_DISTANCE_9,  MESSAGE.ACHIEVE_DISTANCE_9_DESC, 50000f),

        new Height(150, MESSAGE.ACHIEVE_HEIGHT_2,  MESSAGE.ACHIEVE_HEIGHT_2_DESC, 250f),
        new Height(250, MESSAGE.ACHIEVE_HEIGHT_3,  MESSAGE.ACHIEVE_HEIGHT_3_DESC, 500f),
        new Height(350, MESSAGE.ACHIEVE_HEIGHT_4,  MESSAGE.ACHIEVE_HEIGHT_4_DESC, 750f),
        new Height(750, MESSAGE.ACHIEVE_HEIGHT_5,  MESSAGE.ACHIEVE_HEIGHT_5_DESC, 1500f),
        new Height(1000, MESSAGE.ACHIEVE_HEIGHT_6,  MESSAGE.ACHIEVE_HEIGHT_6_DESC, 2500f),

        new Launch(50, MESSAGE.ACHIEVE_LAUNCH_2,  MESSAGE.ACHIEVE_LAUNCH_2_DESC, 10),
        new Launch(500, MESSAGE.ACHIEVE_LAUNCH_3,  MESSAGE.ACHIEVE_LAUNCH_3_DESC, 50),
        new Launch(1500, MESSAGE.ACHIEVE_LAUNCH_4,  MESSAGE.ACHIEVE_LAUNCH_4_DESC, 100),
        new Launch(2500, MESSAGE.ACHIEVE_LAUNCH_5,  MESSAGE.ACHIEVE_LAUNCH_5_DESC, 500),
        new Launch(5000, MESSAGE.ACHIEVE_LAUNCH_6,  MESSAGE.ACHIEVE_LAUNCH_6_DESC, 1000),

        new AdvanceWithoutGadgets(100, MESSAGE.ACHIEVE_ADVANCE_WITHOUT_GADGETS_2,  MESSAGE.ACHIEVE_ADVANCE_WITHOUT_GADGETS_2_DESC, 500f),
        new AdvanceWithoutGadgets(200, MESSAGE.ACHIEVE_ADVANCE_WITHOUT_GADGETS_3,  MESSAGE.ACHIEVE_ADVANCE_WITHOUT_GADGETS_3_DESC, 1000f),
        new AdvanceWithoutGadgets(2000, MESSAGE.ACHIEVE_ADVANCE_WITHOUT_GADGETS_4,  MESSAGE.ACHIEVE_ADVANCE_WITHOUT_GADGETS_4_DESC, 2500f),
        new AdvanceWithoutGadgets(5000, MESSAGE.ACHIEVE_ADVANCE_WITHOUT_GADGETS_5,  MESSAGE.ACHIEVE_ADVANCE_WITHOUT_GADGETS_5_DESC, 5000f),

        new TimeFlying(500, MESSAGE.ACHIEVE_TIME_FLYING_2,  MESSAGE.ACHIEVE_TIME_FLYING_2_DESC, 120f),
        new TimeFlying(1000, MESSAGE.ACHIEVE_TIME_FLYING_3,  MESSAGE.ACHIEVE_TIME_FLYING_3_DESC, 300f),
        new TimeFlying(5000, MESSAGE.ACHIEVE_TIME_FLYING_4,  MESSAGE.ACHIEVE_TIME_FLYING_4_DESC, 600f),

        new Landing(100, MESSAGE.ACHIEVE_LANDING_2,  MESSAGE.ACHIEVE_LANDING_2_DESC, 10),
        new Landing(500, MESSAGE.ACHIEVE_LANDING_3,  MESSAGE.ACHIEVE_LANDING_3_DESC, 50),
        new Landing(5000, MESSAGE.ACHIEVE_LANDING_4,  MESSAGE.ACHIEVE_LANDING_4_DESC, 100),

        new SpendCoins(100, MESSAGE.ACHIEVE_SPEND_COINS_2,  MESSAGE.ACHIEVE_SPEND_COINS_2_DESC, 1000),
        new SpendCoins(1000, MESSAGE.ACHIEVE_SPEND_COINS_3,  MESSAGE.ACHIEVE_SPEND_COINS_3_DESC, 10000),

        new Stage(MESSAGE.ACHIEVE_STAGE_2, 2),
        new Stage(MESSAGE.ACHIEVE_STAGE_3, 3),
        new Stage(MESSAGE.ACHIEVE_STAGE_4, 4),
        new Stage(MESSAGE.ACHIEVE_STAGE_5, 5),
        new Stage(MESSAGE.ACHIEVE_STAGE_6, 6),
        new Stage(MESSAGE.ACHIEVE_STAGE_7, 7),
        new Stage(MESSAGE.ACHIEVE_STAGE_8, 8),
        new Stage(MESSAGE.ACHIEVE_STAGE_9, 9),
    };

    public static int MAXACHIEVEMENTS
    {
        get
        {
            // Also the range of valid IDs, 0 to Length - 1.
            return achievements.Length;
        }
    }

    public static int INITIALACHIEVEMENTS
    {
        get
        {
            // One chain head per type, at the start of the array. Keep them first.
            return (int)ACHIEVEMENT_TYPE.MAXTYPES;
        }
    }

    /// <summary>
    /// Tests only the current achievements whose checkSite equals the argument, so each site's
    /// achievements are judged where the caller invokes this.
    /// </summary>
    public static void checkAchievements(ACHIEVEMENT_CHECK_SITE checkSite)
    {
        int[] currentAchievements;
        bool again;

        do
        {
            again = false;
            // Re-read on each pass so that changes made by setAchievementCompleted in the previous
            // pass are seen.
            currentAchievements = ApplicationPrefs.CurrentAchievements;
            for (int i = 0; i < currentAchievements.Length; i++)
            {
                // Entries of -1 hold no current achievement and are skipped.
                if (currentAchievements[i] > -1)
                {
                    // Indexes the table by stored ID, relying on ID equal to array position.
                    Achievement aux = achievements[currentAchievements[i]];

                    if (checkSite == aux.checkSite)
                    {
                        if (aux.check() == true)
                        {
                            ApplicationPrefs.setAchievementValue(aux.ID, ACHIEVEMENT_STATUS.achieved);
                            // Passes the chain successor; if it becomes current, the next pass can
                            // award it too, e.g. a 600-unit round could award the 100, 200 and 500
                            // distance steps over three passes, then stop on the fourth.
                            ApplicationPrefs.setAchievementCompleted(aux.ID, aux.nextID);

                            // Stage entries, with prize 0, and anything checked at EXTRA are
                            // recorded without an on-screen message.
                            if (checkSite != ACHIEVEMENT_CHECK_SITE.EXTRA && aux.prize > 0)
                            {
                                RoundManager.launchAchievementMessage(aux.messageID);
                            }
                            // Forces another full pass; the loop ends only when a pass awards
                            // nothing.
                            again = true;
                        }
                    }
                }
            }
        }
        while (again);
    }

    /// <summary>
    /// Counts entries marked achieved that carry a prize; zero-prize entries such as stages are
    /// never counted.
    /// </summary>
    public static int getAchievedButNoExchanged()
    {
        int counter = 0;

        for (int i = 0; i < MAXACHIEVEMENTS; i++)
        {
            // Uses the loop index as the ID, again relying on IDs matching table positions.
            if (ApplicationPrefs.getAchievementValue(i) == ACHIEVEMENT_STATUS.achieved && achievements[i].prize > 0)
            {
                counter++;
            }
        }

        return counter;
    }
}
