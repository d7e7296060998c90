/*
 * Plays the flying, shooting and vehicle games end to end through HostSession scripts and checks
 * the output text and the level stored in player preferences. The scripts are built from small
 * string helpers. Start builds the route from the hall into a battle scene, Reload waits for the
 * next level through Loading, and Shots repeats aim-and-fire steps. Run sends a script in English
 * and fails the test if the output holds any line beginning with "! ". Most tests win level 1,
 * load level 2, lose it and return to the hall, after which the level key must read i:2. The ocean
 * fishing test ends with the key unset.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // The flying, shooting and vehicle games, each from the hall's tile: level 1 won and saved, the
    // next level loaded, then lost, and back to the hall.
    public class VehicleTests
    {
        /// <summary>
        /// This ToHall closes the first-run tip by clicking IKnowBtn rather than pressing the
        /// trigger.
        /// </summary>
        const string ToHall = "wait-scene Hall 20\nclick DialogView/IKnowBtnIma/IKnowBtn\n";

        /// <summary>
        /// A null category clicks no category button and leaves the hall as it opens.
        /// Battle_OceanFishing is the one scene entered straight from its tile, without the
        /// StartGame click. For example, Start("Shooting", tile, "Battle_FS") gives ToHall, then a
        /// click on HallView/Sort/Viewport/Content/Shooting, a click on the tile, a click on
        /// SCPView/StartGame, and finally "wait-scene Battle_FS 20".
        /// </summary>
        static string Start(string category, string tile, string scene)
        {
            return ToHall + (category == null ? "" : "click HallView/Sort/Viewport/Content/" + category + "\n") +
                "click " + tile + "\n" + (scene == "Battle_OceanFishing" ? "" : "click SCPView/StartGame\n") +
                "wait-scene " + scene + " 20\n";
        }

        // The battle scene loaded again (the next level) through Loading.
        static string Reload(string scene)
        {
            return "wait-scene Loading 5\nwait-scene " + scene + " 20\nwait 1\n";
        }

        // Aims at each target in turn and pulls the trigger, the given times over.
        static string Shots(int times, params string[] targets)
        {
            // The targets form the inner loop and times the outer loop. Shots(2, "A", "B") aims at
            // A, fires and waits 0.6, does the same for B, then repeats both, giving twelve lines.
            return string.Concat(Enumerable.Repeat(string.Concat(targets.Select(t => "aim " + t + "\nbutton trigger\nwait 0.6\n")), times));
        }

        // Runs the commands; nothing on the way throws.
        static string Run(HostSession host, string commands)
        {
            string output = host.Run(commands, "--lang", "en");
            // Any output line starting with "! " fails the test here, before the caller's own
            // checks run.
            Assert.DoesNotContain("\n! ", output);
            return output;
        }

        [Fact]
        public void PlaneFightingWonByItsKillsUnlocksTheNextLevelWhichTheTimerLoses()
        {
            using (var host = new HostSession())
            {
                // PoolRoot is listed twice a second apart, and a BBullet clone must show once
                // active and once inactive. The trigger is then held while aiming between two
                // planes four times, each wait ending on "Shot down" or after 4. Level 2 is left
                // for 125 until its timer shows the defeat.
                string o = Run(host, Start(null, "Hot/One/PlaneFighting", "Battle_PF") +
                    "wait 1\nbutton trigger\nframes 3\ntree PoolRoot 1\nwait 1\ntree PoolRoot 1\n" +
                    "wait 2\nbutton-down trigger\n" + string.Concat(Enumerable.Repeat("aim Plane0(Clone)\naim Plane1(Clone)\nwait-text Shot down 4\n", 4)) +
                    "button-up trigger\nfind DialogView/VictoryDefeated/Victory\ntexts Battle_PFView/DialogView\n" +
                    "wait 1\nbutton trigger\n" + Reload("Battle_PF") + "texts Battle_PFView/Level\n" +
                    "wait 125\nfind DialogView/VictoryDefeated/Defeated\nclick DialogView/DefBtn/DefBtn\nwait-scene Hall\nfind SCPView\n");
                Assert.Contains("  BBullet(Clone) [", o);
                Assert.Contains("  BBullet(Clone) (inactive) [", o);
                Assert.Contains("found GameMgr/2DRoot/ARCameraUI/UIRoot/Battle_PFView/DialogView/VictoryDefeated/Victory", o);
                Assert.Contains("DialogView/nowkillEnemyNumValue: 5", o);
                Assert.Contains("Level/Content: 2", o);
                Assert.Contains("found GameMgr/2DRoot/ARCameraUI/UIRoot/Battle_PFView/DialogView/VictoryDefeated/Defeated", o);
                Assert.Contains("found GameMgr/2DRoot/UICameraUI/UIRoot/SCPView", o);
                // PlayerPref returns the stored value with its i: prefix, here level 2.
                Assert.Equal("i:2", host.PlayerPref("PLANE_FIGHTING_LEVEL"));
                // A second run on the same session opens the level select again, where Level2 must
                // now show white and on.
                o = Run(host, "wait-scene Hall 20\nclick Hot/One/PlaneFighting\nfind SelectLevelPlane/Plane/Plane0/Level2\n");
                Assert.Contains("Plane0/Level2 color 1,1,1 on=True", o);
            }
        }

        [Fact]
        public void FlyingSaucersDecideByKillsWhenTheyRunOutAndAMissSpendsABullet()
        {
            using (var host = new HostSession())
            {
                // The trigger pressed with no aim is the miss, so the Botton texts read right
                // after it must show 19 bullets. Three aimed shots follow, and DownTips must then
                // count 3 downs.
                string o = Run(host, Start("Shooting", "Shooting/Normal/Viewport/Content/UltimateFrisbee", "Battle_FS") +
                    "wait 0.5\nbutton trigger\ntexts Battle_FSView/Botton\nwait 2\n" +
                    string.Concat(Enumerable.Repeat("aim FSModel(Clone)\nbutton trigger\nwait 2\n", 3)) +
                    "texts Battle_FSView/Botton/DownTips\nwait 50\nfind DialogView/VictoryDefeated/Victory\n" +
                    "button trigger\n" + Reload("Battle_FS") + "texts Battle_FSView/Level\n" +
                    "wait 70\nfind DialogView/VictoryDefeated/Defeated\nbutton trigger\nwait-scene Hall\n");
                Assert.Contains("Text_BulletNum: 19\n", o);
                Assert.DoesNotContain("Text_DownNum: 0", o);
                Assert.Contains("DownTips/Text_DownNum: 3", o);
                Assert.Contains("found GameMgr/2DRoot/ARCameraUI/UIRoot/Battle_FSView/DialogView/VictoryDefeated/Victory", o);
                Assert.Contains("Battle_FSView/Level: 2", o);
                Assert.Contains("found GameMgr/2DRoot/ARCameraUI/UIRoot/Battle_FSView/DialogView/VictoryDefeated/Defeated", o);
                // The search starts from the last echoed "wait-scene Hall" command, so a hall line
                // from an earlier wait cannot satisfy it.
                Assert.Contains("scene Hall\n", o.Substring(o.LastIndexOf("> wait-scene Hall")));
                Assert.Equal("i:2", host.PlayerPref("ULTIMATE_FRISBEE_LEVEL"));
            }
        }

        // The back button over the defeat panel opens the exit prompt with its own buttons.
        [Fact]
        public void FlyingSaucersExitPromptOpenedAfterADefeatAsksToLeave()
        {
            using (var host = new HostSession())
            {
                // Exit is clicked while the defeat panel is up. The panel must then be hidden
                // behind the exit prompt, and its Confirm must lead back to the hall.
                string o = Run(host, Start("Shooting", "Shooting/Normal/Viewport/Content/UltimateFrisbee", "Battle_FS") +
                    "wait 0.5\nbutton trigger\nwait 70\nfind DialogView/VictoryDefeated/Defeated\nclick Battle_FSView/Exit\nwait 0.6\n" +
                    "texts Battle_FSView/DialogView/ContentTxt\nfind DialogView/VictoryDefeated/Defeated\nclick DialogView/ConfirmBtnIma/ConfirmBtn\nwait-scene Hall\n");
                Assert.Contains("ContentTxt: The game is running. Back to the hall?", o);
                Assert.Contains("? no active object DialogView/VictoryDefeated/Defeated", o);
                Assert.Contains("clicked GameMgr/2DRoot/ARCameraUI/UIRoot/Battle_FSView/DialogView/ConfirmBtnIma/ConfirmBtn", o);
            }
        }

        [Fact]
        public void OnBoardScoresEveryVehicleWithTheWeaponChosenAndLosesWithItsLife()
        {
            using (var host = new HostSession())
            {
                // The two n key presses come before any shot. Three rounds at the tank are
                // followed by one trigger press with no new aim, and only then are the bullet and
                // score texts read.
                string o = Run(host, Start("Shooting", "Shooting/Normal/Viewport/Content/QiangTanDengLu", "BATTLE_OB") +
                    "wait 2\nkey n\nkey n\n" + Shots(3, "TankParent(Clone)") + "button trigger\ntexts OnboardView\n" +
                    Shots(2, "ZSJParent(Clone)") + "wait 1\nfind DialogView/VictoryDefeated/Victory\n" +
                    "button trigger\n" + Reload("BATTLE_OB") + "texts OnboardView/GameLevel_Text\n" +
                    "wait-text Shot down 120\nfind DialogView/VictoryDefeated/Defeated\nwait 1\nbutton trigger\nwait-scene Hall\n");
                // The exact bullet counts and the score of 50 are the values shown after that
                // sequence of shots.
                Assert.Contains("CurrentBullet_Text: 3\n", o);
                Assert.Contains("TotalBullet_Text: 27\n", o);
                Assert.Contains("CurrentScore_Text: 50\n", o);
                Assert.Contains("found GameMgr/2DRoot/OverlayUI/UIRoot/OnboardView/DialogView/VictoryDefeated/Victory", o);
                Assert.Contains("GameLevel_Text: 2", o);
                Assert.Contains("found GameMgr/2DRoot/OverlayUI/UIRoot/OnboardView/DialogView/VictoryDefeated/Defeated", o);
                Assert.EndsWith("scene Hall\n", o);
                Assert.Equal("i:2", host.PlayerPref("QIANG_TAN_DENG_LU_LEVEL"));
            }
        }

        [Fact]
        public void SpaceShooterIsWonByTheBossAfterTheWavesAndLostWithTheShip()
        {
            using (var host = new HostSession())
            {
                // The trigger stays held through eight passes over the two wave planes and until
                // the boss stage. The aim at feichuan is repeated up to 40 times, each waiting up
                // to 0.2 for "Level cleared".
                string o = Run(host, Start(null, "Hot/ScrollView/Viewport/Content/SpaceShooter", "Battle_SpaceShooter") +
                    "wait 4\nbutton-down trigger\n" + string.Concat(Enumerable.Repeat("aim FEIJI1(Clone)\naim FEIJI2(Clone)\nwait 0.3\n", 8)) +
                    "find BossHPBG\n" + string.Concat(Enumerable.Repeat("aim feichuan\nwait-text Level cleared 0.2\n", 40)) +
                    "button-up trigger\nfind Dialog/DefeatOrVictory\nwait 1\nbutton trigger\n" + Reload("Battle_SpaceShooter") +
                    "texts Battle_SpaceShooterView/Level\nwait-text You failed 120\nwait 1\nbutton trigger\nwait-scene Hall\n");
                Assert.Contains("found GameMgr/2DRoot/OverlayUI/UIRoot/Battle_SpaceShooterView/BossHPBG", o);
                Assert.Contains("shown: Level cleared", o);
                Assert.Contains("Level/Content: 2", o);
                Assert.Contains("shown: You failed", o);
                Assert.EndsWith("scene Hall\n", o);
                Assert.Equal("i:2", host.PlayerPref("SPACESHOOTER_LU_LEVEL"));
            }
        }

        [Fact]
        public void TheDroneFlownThroughTheStarsToThePadWinsAndThePassTimeLoses()
        {
            using (var host = new HostSession())
            {
                // Fly is reused for both levels, so level 2 is started the same way as level 1.
                // Holding w for 7 is what carries the drone through the stars to the pad.
                const string Fly = "wait 2\nbutton trigger\nwait 3.5\n";
                string o = Run(host, Start("Sports", "Sports/Normal/Viewport/Content/AerialVehicle", "Battle_AerialVehicle") +
                    "find GameMgr/ARCamera\n" + Fly + "press w\nwait 7\nrelease w\nwait 1\n" +
                    "texts AerialVehicleView/TipsPanle\nfind Stars/2/Lit\nbutton trigger\n" + Reload("Battle_AerialVehicle") +
                    Fly + "wait-text DEFEAT 70\nwait 1\nbutton trigger\nwait-scene Hall\nfind GameMgr/ARCamera\n");
                // ARCamera must be inactive in the drone battle and, by the final EndsWith, found
                // again once back in the hall.
                Assert.Contains("? no active object GameMgr/ARCamera", o);
                Assert.Contains("defeatedOrvictory/title: VICTORY", o);
                Assert.Contains("found GameMgr/2DRoot/OverlayUI/UIRoot/AerialVehicleView/TipsPanle/defeatedOrvictory/Stars/2/Lit", o);
                Assert.Contains("shown: DEFEAT", o);
                Assert.EndsWith("scene Hall\n> find GameMgr/ARCamera\nfound GameMgr/ARCamera\n", o);
                Assert.Equal("i:2", host.PlayerPref("AERIALVEHICLE_LU_LEVEL"));
            }
        }

        [Fact]
        public void OceanFishingReachingTheRoundsTargetStartsTheNextRoundAndTheRoundTimeEndsIt()
        {
            using (var host = new HostSession())
            {
                // CurentGold is read before and after a second trigger press, and the two score
                // lines must be equal. The manager tree is then listed so the spawned fish clones
                // can be matched.
                string o = Run(host, Start(null, "Hot/ScrollView/Viewport/Content/OceanFishing", "Battle_OceanFishing") +
                    "wait 2\nbutton trigger\nwait 1\ntexts Gold/CurentGold\nbutton trigger\nwait 2.5\ntexts Gold/CurentGold\ntree Battle_OceanFishingMgr 1\n" +
                    Shots(4, "xiaochouyu(Clone)", "xiaohuangyu(Clone)", "hetun(Clone)", "haigui(Clone)") + "texts Gold/TargetGold\n" +
                    "wait-text You failed 100\nwait 1\nbutton trigger\nwait-scene Hall\nfind HallView\n");
                string[] scores = o.Split('\n').Where(l => l.Contains("CurentGold/score")).ToArray();
                Assert.Equal(scores[0], scores[1]);
                // The last name of an entry is spawned too.
                Assert.Matches(@"  (denglongyu|tianshiyu|jianyu)\(Clone\) \[BoxCollider, FishController\]", o);
                // Takes the last TargetGold score line and parses its last space-separated token,
                // which must exceed 100 after the four rounds of shots.
                Assert.True(int.Parse(o.Split('\n').Last(l => l.Contains("TargetGold/score: ")).Split(' ').Last()) > 100);
                Assert.Contains("shown: You failed", o);
                Assert.EndsWith("found GameMgr/2DRoot/UICameraUI/UIRoot/HallView\n", o);
                // Ocean fishing stores no level key, so PlayerPref returns null.
                Assert.Null(host.PlayerPref("OCEANFISHING_LU_LEVEL"));
            }
        }

        [Fact]
        public void TankBattleIsWonWhenTheEnemyTanksAreGoneAndLostWithTheTanksLife()
        {
            using (var host = new HostSession())
            {
                // One shot goes at SpawnerMy before the right-hand texts are read, which must show
                // 2 enemies. Each of the eight rounds then fires at both enemy tanks, reads the
                // bullet percentage, and waits up to 0.6 for "Score".
                string o = Run(host, Start("Shooting", "Shooting/Normal/Viewport/Content/TankBattle", "Battle_TankBattle") +
                    "wait 4\n" + Shots(1, "SpawnerMy") + "texts TankBattleView/Right\n" +
                    string.Concat(Enumerable.Repeat("aim EnemyTank0\nbutton trigger\nwait 0.6\naim EnemyTank1\nbutton trigger\ntexts Bullet/BulletStr\nwait-text Score 0.6\n", 8)) +
                    "wait 1\nbutton trigger\nwait 3\ntexts TankBattleView/GameLevel_Image\n" +
                    "wait-text Score 60\nfind DialogView/VictoryDefeated/Defeated\nwait 1\nbutton trigger\nwait-scene Hall\n");
                Assert.Contains("EnemyNum: Enemy: 2", o);
                Assert.Matches(@"BulletStr: \d+%", o);
                Assert.Contains("shown: Score", o);
                Assert.Contains("GameLevel_Text: 2", o);
                Assert.Contains("found GameMgr/2DRoot/OverlayUI/UIRoot/TankBattleView/DialogView/VictoryDefeated/Defeated", o);
                Assert.EndsWith("scene Hall\n", o);
                Assert.Equal("i:2", host.PlayerPref("TANKBATTLE_LU_LEVEL"));
            }
        }
    }
}
