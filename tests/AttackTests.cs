using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The wrestler's attacks in a match: picked on the attack panel (sets shown by the switch button,
/// rope attacks by the rope buttons, combo queued in the selected attacks panel) and struck on a
/// tapped zombie.
/// </summary>
public class AttackTests
{
    private static GameModel model
    {
        get { return GameFacade.instance.model; }
    }

    private static UnitProxy player
    {
        get { return model.player; }
    }

    private static GameHost startMatch()
    {
        GameHost host = Launch.match(Launch.newPrefsFolder());
        host.click("btnSkipTutorial");
        return host;
    }

    private static List<UnitProxy> zombiesInRing()
    {
        return model.units.FindAll(u => !u.isPlayer && !u.isOutOfRing && !u.isDied && !u.isImmortal && !u.isFlying);
    }

    /// <summary>
    /// Advances until the player stands idle under a still camera, no mini-game runs and a zombie
    /// (of those asked for) stands in the ring; the one nearest the player.
    /// </summary>
    private static UnitProxy readyZombie(GameHost host, System.Predicate<UnitProxy> which = null)
    {
        Transform camera = GameFacade.instance.view.camMain.transform;
        for (int i = 0; i < 1800; i++)
        {
            Vector3 cameraPosition = camera.position;
            host.frames(1);
            List<UnitProxy> zombies = zombiesInRing().FindAll(which ?? (u => true));
            bool isStill = player.status == UnitStatus.kIdle && !player.isFlying && Vector3.Distance(cameraPosition, camera.position) < 0.0005f;
            if (zombies.Count > 0 && isStill && null == host.find("wrestlerMiniGame(Clone)") && null != host.find("btnSwitchAttack"))
            {
                return zombies.OrderBy(u => Vector3.Distance(u.position, player.position)).First();
            }
        }
        Assert.Fail("no zombie ready for the wrestler (" + player.status + ", " + player.lives + " lives, " + zombiesInRing().Count + " zombies in the ring)");
        return null;
    }

    private static void showButton(GameHost host, string button)
    {
        for (int i = 0; i < 4 && null == host.find(button); i++)
        {
            host.click("btnSwitchAttack");
        }
    }

    /// <summary>
    /// A big zombie is tapped above the height of the others, so no zombie in front takes the tap.
    /// </summary>
    private static void tapUnit(GameHost host, UnitProxy unit)
    {
        Vector3 point = GameFacade.instance.view.camMain.camera.WorldToScreenPoint(unit.position + new Vector3(0, unit.isBigZombie ? 0.65f : 0.3f, 0));
        host.tap(new Vector2(point.x, point.y));
    }

    private static float respawnCover(GameHost host, string button)
    {
        return host.find(button).transform.Find("respawn").localScale.y;
    }

    /// <summary>
    /// What one strike did: the zombie it struck and whether it is a big one, its lives before and
    /// after, the names of the objects that came up meanwhile, the highest the button's respawn
    /// cover stood and the zombie's offset from the wrestler when the blow started.
    /// </summary>
    private class Strike
    {
        public UnitProxy zombie;
        public bool isBigZombie;
        public int livesBefore;
        public int livesAfter;
        public float cover;
        public Vector3 reach;
        public HashSet<string> objects = new HashSet<string>();
    }

    /// <summary>
    /// Taps the zombie and advances until the blow has landed and both sides are free again.
    /// </summary>
    private static Strike strike(GameHost host, UnitProxy zombie, string button)
    {
        Strike result = new Strike();
        Dictionary<UnitProxy, int> lives = model.units.Where(u => !u.isPlayer && !u.isDied).ToDictionary(u => u, u => u.lives);
        HashSet<GameObject> before = new HashSet<GameObject>(Engine.liveObjects);
        tapUnit(host, zombie);
        Camera camera = GameFacade.instance.view.camMain.camera;
        int stillFrames = 0;
        for (int i = 0; i < 300; i++)
        {
            Vector3 cameraPosition = camera.transform.position;
            float cameraSize = camera.orthographicSize;
            host.frames(1);
            result.objects.UnionWith(Engine.liveObjects.Where(o => !before.Contains(o)).Select(o => o.name));
            UnitProxy attacked = lives.Keys.FirstOrDefault(u => !u.isDied && u.status == UnitStatus.kAttacked);
            if (Vector3.zero == result.reach && null != attacked)
            {
                result.reach = attacked.position - player.position;
            }
            UnitProxy struck = lives.Keys.FirstOrDefault(u => null != u.metadata && u.lives != lives[u]);
            if (null == result.zombie && null != struck)
            {
                result.zombie = struck;
                result.isBigZombie = struck.isBigZombie;
                result.livesBefore = lives[struck];
            }
            if (null != result.zombie && null != result.zombie.metadata)
            {
                result.livesAfter = result.zombie.lives;
            }
            if (null != host.find(button) && null != host.find(button).transform.Find("respawn"))
            {
                result.cover = Mathf.Max(result.cover, respawnCover(host, button));
            }
            // The units stand still while a mini-game runs: its time does not count.
            bool isMiniGame = null != host.find("wrestlerMiniGame(Clone)");
            if (!isMiniGame && null != result.zombie && !player.isBusy && (result.zombie.isDied || !result.zombie.isBusy))
            {
                break;
            }
            i -= isMiniGame ? 1 : 0;
            // A tap that a mini-game swallowed, or that a moving camera turned into a tap on the
            // ring, leaves the wrestler standing idle: it is made again.
            bool isStill = !isMiniGame && player.status == UnitStatus.kIdle && cameraPosition == camera.transform.position && cameraSize == camera.orthographicSize;
            stillFrames = isStill && null == result.zombie && Vector3.zero == result.reach ? stillFrames + 1 : 0;
            if (30 == stillFrames && !zombie.isDied)
            {
                tapUnit(host, zombie);
                stillFrames = 0;
            }
        }
        return result;
    }

    private static void assertDamage(BaseAttack attack, Strike strike)
    {
        Assert.True(null != strike.zombie, attack.GetType().Name + " struck nothing");
        int damage = strike.isBigZombie ? attack.damage2 : attack.damage1;
        Assert.Equal(strike.livesBefore - damage, strike.livesAfter);
        Assert.Equal(strike.livesAfter <= 0, strike.zombie.isDied);
    }

    [Fact]
    public void everyAttackOnThePanelAndOnTheRopesStrikesATappedZombieAndLockedOnesStayLocked()
    {
        GameHost host = startMatch();
        // One big zombie comes at once rather than at the wave's chance; once in the ring it is
        // the one struck.
        GameFacade.instance.gameController.enemyGenerator.createBigZombie();
        HashSet<string> objects = new HashSet<string>();
        bool isBigZombieStruck = false;
        // How far each thrown object has turned from the rotation it was thrown with.
        Dictionary<GameObject, Quaternion> thrownRotations = new Dictionary<GameObject, Quaternion>();
        Dictionary<string, float> turns = new Dictionary<string, float>();
        System.Action watchThrows = () =>
        {
            foreach (GameObject thrown in Engine.liveObjects.Where(o => o.name == "bottle(Clone)" || o.name == "stairs(Clone)"))
            {
                if (!thrownRotations.ContainsKey(thrown))
                {
                    thrownRotations[thrown] = thrown.transform.rotation;
                }
                turns[thrown.name] = Quaternion.Angle(thrownRotations[thrown], thrown.transform.rotation);
            }
        };
        Engine.beforeUpdate += watchThrows;
        foreach (BaseAttack attack in player.ropeAttacks.ToArray())
        {
            string button = "btnLeftRopeAttack" + (attack.index + 1);
            for (int i = 0; i < 3 && null == host.find(button); i++)
            {
                // The near edge of the ring, where no zombie stands between the camera and the floor.
                readyZombie(host);
                Vector4 borders = GameFacade.instance.ringBordersByUnitPosition(new Vector3(0, 0, -6.85f));
                Vector3 ropes = GameFacade.instance.view.camMain.camera.WorldToScreenPoint(new Vector3(borders.x + 0.05f, 0.35f, -6.85f));
                host.tap(new Vector2(ropes.x, ropes.y));
                host.wait(2);
            }
            host.click(button);
            Assert.Equal(attack.index, player.selectedRopeAttackIndex);
            assertDamage(attack, strike(host, readyZombie(host), button));
        }
        foreach (BaseAttack attack in player.attacks.ToArray())
        {
            string button = "btnAttack" + (attack.index + 1);
            readyZombie(host);
            showButton(host, button);
            if (attack.isLocked)
            {
                Assert.True(host.find(button).transform.Find("lock").gameObject.activeSelf);
                host.click(button);
                Assert.NotNull(EtceteraAndroid.currentAlert);
                host.answer("Cancel");
                Assert.True(attack.isLocked);
                Assert.NotEqual(attack.index, player.selectedAttackIndex);
                continue;
            }
            if (attack is ImmediatelyAttack)
            {
                host.click(button);
                Assert.True(attack.respawnFactor < 1);
                Assert.Equal(attack is ComboAttack ? 0.1f : 1f, Time.timeScale);
                for (int i = 0; i < 300 && Time.timeScale < 1; i++)
                {
                    host.frames(1);
                }
                Assert.Equal(1f, Time.timeScale);
                continue;
            }
            host.wait(attack.respawnTime * (1 - attack.respawnFactor));
            UnitProxy zombie = readyZombie(host, u => u.isBigZombie || !zombiesInRing().Exists(big => big.isBigZombie));
            if (player.selectedAttackIndex != attack.index)
            {
                host.click(button);
            }
            Strike result = strike(host, zombie, button);
            assertDamage(attack, result);
            isBigZombieStruck |= result.isBigZombie;
            Assert.True(result.cover > 0.5f, attack.GetType().Name + " shows no respawn");
            objects.UnionWith(result.objects);
        }
        Assert.True(isBigZombieStruck);
        // The zombies' own attack has bitten the wrestler meanwhile.
        Assert.InRange(player.lives, 1, model.playerMaxLives - 1);
        Assert.Subset(objects, new HashSet<string> { "bottle(Clone)", "stairs(Clone)", "table(Clone)", "trashCan" });
        Engine.beforeUpdate -= watchThrows;
        // In its flight the bottle turns by 1 degree and the stairs by half of one.
        Assert.Equal(1f, turns["bottle(Clone)"], 1);
        Assert.Equal(0.5f, turns["stairs(Clone)"], 1);
        host.wait(11);
        Assert.DoesNotContain(Engine.liveObjects, o => new[] { "bottle(Clone)", "stairs(Clone)", "table(Clone)" }.Contains(o.name) || (o.name == "trashCan" && o.transform.root != player.transform));
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }

    [Fact]
    public void aStrikeStartsWithinReachThenWaitsForTheRechargeAndAZombieWithNoLivesLeftDiesAndCounts()
    {
        GameHost host = startMatch();
        BaseAttack kick = player.attacks[0];

        // The kick on the zombie farthest from the wrestler starts within its reach.
        readyZombie(host, u => u.isZombie);
        UnitProxy zombie = zombiesInRing().FindAll(u => u.isZombie).OrderBy(u => -Mathf.Abs(u.position.x - player.position.x)).First();
        if (player.selectedAttackIndex != kick.index)
        {
            host.click("btnAttack1");
        }
        Strike result = strike(host, zombie, "btnAttack1");
        assertDamage(kick, result);
        Vector3 reach = result.isBigZombie ? kick.attackDistance2 : kick.attackDistance1;
        Assert.InRange(Mathf.Abs(result.reach.x), 0, reach.x);
        Assert.InRange(Mathf.Abs(result.reach.z), 0, reach.y);

        // While the kick recharges, its button is covered and a tap strikes nothing.
        Assert.InRange(kick.respawnFactor, 0.01f, 0.99f);
        Assert.Equal(1 - kick.respawnFactor, respawnCover(host, "btnAttack1"), 3);
        host.click("btnAttack1");
        tapUnit(host, result.zombie);
        host.wait(0.3f);
        Assert.True(kick.respawnFactor < 1);
        Assert.Equal(result.livesAfter, result.zombie.lives);

        // The bottle (damage1 2) on the kicked zombie leaves it no lives: it dies and counts.
        BaseAttack bottle = player.attacks[2];
        while (0 == model.countDiedZombies)
        {
            host.wait(bottle.respawnTime * (1 - bottle.respawnFactor));
            zombie = readyZombie(host);
            zombie = result.zombie.isDied || null == result.zombie.metadata ? zombie : result.zombie;
            if (player.selectedAttackIndex != bottle.index)
            {
                host.click("btnAttack3");
            }
            result = strike(host, zombie, "btnAttack3");
            assertDamage(bottle, result);
        }
        Assert.True(result.zombie.isDied);
        Assert.Equal("1", GameFacade.instance.view.lblCountDiedZombies.text);
        host.wait(2);
        Assert.DoesNotContain(result.zombie, model.units);
    }

    [Fact]
    public void aComboQueuesTheAttacksOfTheTappedZombiesInTapOrderAndRunsThemOneByOneWhenTimeIsBackToNormal()
    {
        GameHost host = startMatch();
        UnitProxy zombie = readyZombie(host);
        Assert.Equal(3, zombie.lives);
        showButton(host, "btnAttack5");
        host.click("btnAttack5");
        Assert.Equal(0.1f, Time.timeScale);

        // Kick, then bottle: each tap on the zombie queues the selected attack's icon.
        showButton(host, "btnAttack1");
        if (player.selectedAttackIndex != 0)
        {
            host.click("btnAttack1");
        }
        tapUnit(host, zombie);
        host.click("btnAttack3");
        tapUnit(host, zombie);
        GameObject[] slots = GameFacade.instance.view.selectedAttacksPanel.slots;
        string[] icons = slots.Where(slot => slot.activeSelf).Select(slot => slot.GetComponent<tk2dBaseSprite>().spriteName).ToArray();
        Assert.Equal(new string[] { player.attacks[0].buttonName, player.attacks[2].buttonName }, icons);
        Assert.Equal(3, zombie.lives);

        // Back at normal speed the kick (damage1 1) lands first, then the bottle (damage1 2).
        List<int> losses = new List<int>();
        int lives = zombie.lives;
        for (int i = 0; i < 600 && losses.Count < 2; i++)
        {
            host.frames(1);
            if (null != zombie.metadata && zombie.lives != lives)
            {
                losses.Add(lives - zombie.lives);
                lives = zombie.lives;
            }
        }
        Assert.Equal(new int[] { player.attacks[0].damage1, player.attacks[2].damage1 }, losses);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(slots, slot => slot.activeSelf);
    }
}
