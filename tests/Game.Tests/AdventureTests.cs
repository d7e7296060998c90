/*
 * End-to-end tests that drive the game through HostSession with newline-separated command scripts
 * and check the printed output and the saved player prefs. Start builds the script prefix that
 * reaches a game's scene from the hall, and Play appends the caller's commands, returns to the
 * hall and runs the program a second time on the same session to see the saved unlock. The tests
 * that skip Play seed PlayerPrefs.txt in host.Persistent before the first Run so the level select
 * starts past level 1. Each run is in English through the "--lang en" arguments.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // The adventure games, each from its hall tile: level 1 won (saved, and still
    // unlocked when the program starts again), level 2 started by the trigger and lost, back to the
    // hall.
    public class AdventureTests
    {
        /// <summary>
        /// Repeats a command block n times; Times(2, "button trigger\n") gives "button
        /// trigger\nbutton trigger\n", so each block must end with its own newline.
        /// </summary>
        static string Times(int n, string commands) { return string.Concat(Enumerable.Repeat(commands, n)); }

        // From the start to the game's scene, through its hall category, tile and level select.
        static string Start(string category, string tile, string scene)
        {
            // Every command ends in "\n", so the caller's commands can be appended straight after
            // the returned script.
            return "wait-scene Hall 20\nclick DialogView/IKnowBtnIma/IKnowBtn\nclick HallView/Sort/Viewport/Content/" + category +
                "\nclick " + tile + "\nclick SCPView/StartGame\nwait-scene " + scene + " 20\n";
        }

        // Plays the game from the start with the commands and checks what it printed, then starts the
        // program again on the same phone and opens the game's level select.
        static void Play(string category, string tile, string scene, string key, string commands, params string[] printed)
        {
            // Both Run calls share this session, so the second run sees the prefs the first one
            // saved.
            using (var host = new HostSession())
            {
                // After the caller's commands, the trigger on the result screen leads back to the
                // hall, which is why the output must end with "scene Hall".
                string output = host.Run(Start(category, tile, scene) + commands + "wait 1\nbutton trigger\nwait-scene Hall 10\n", "--lang", "en");
                // The second run skips the dialog and StartGame and stops at the level select to
                // look for the level 2 lock.
                string again = host.Run("wait-scene Hall 20\nclick HallView/Sort/Viewport/Content/" + category +
                    "\nclick " + tile + "\nwait 1\nfind Level2/Lock\n", "--lang", "en");
                // A logged exception anywhere in the first run fails the test, even if the game
                // went on.
                Assert.DoesNotContain("! Exception", output);
                // Winning level 1 stores "i:2", and losing level 2 must leave it there.
                Assert.Equal("i:2", host.PlayerPref(key));
                Assert.EndsWith("scene Hall\n", output);
                // A "no active object" reply to the find means level 2 shows no lock after the
                // restart.
                Assert.Contains("? no active object Level2/Lock", again);
                // Each expected string is checked on its own anywhere in the output, not in order.
                foreach (string p in printed) Assert.Contains(p, output);
            }
        }

        /// <summary>
        /// Level 1 is won by throwing weapons at enemies; level 2 then takes 25 throws aimed at the
        /// weapon pool instead of the enemies (10 swords, 10 spears, 5 hammers) until it fails.
        /// </summary>
        [Fact]
        public void CastleBattleWeaponsPickedUpAndThrownKillTheEnemiesAndTheLastOneThrownAwayLoses()
        {
            Play("Adventure", "CastleBattle", "Battle_CastleBattle", "CASTLEBATTLE_LU_LEVEL", "wait 3\n" +
                "aim ObjPool/Sword\nbutton-down trigger\nwait 0.2\naim SpawnPoss/0\nbutton-up trigger\nwait 1\n" +
                "aim ObjPool/Spear\nbutton-down trigger\nwait 0.2\naim ObjPool/Sword\nbutton-up trigger\nwait 2\n" +
                "texts Battle_CastleBattleView/GoalAndScore\ntexts Battle_CastleBattleView/Weapon\n" +
                "aim SpawnPoss/1\nbutton trigger\nwait 1\naim SpawnPoss/2\nbutton trigger\nwait-text Level cleared 5\n" +
                "wait 1\nbutton trigger\nwait 3\ntexts Battle_CastleBattleView/Level\n" +
                Times(10, "aim ObjPool/Sword\nbutton trigger\nwait 0.7\n") + Times(10, "aim ObjPool/Spear\nbutton trigger\nwait 0.7\n") +
                Times(5, "aim ObjPool/Hammer\nbutton trigger\nwait 0.7\n") + "wait-text failed 5\n",
                "EnemyNumber: 2\n", "LastWeapons: 9\n", "shown: Level cleared", "Level/Content: 2\n", "shown: failed");
        }

        // Level 2 (5 enemies): one killed and replaced, then two killed within 0.8 s with one
        // replacement left; the two left on the field killed win the level.
        [Fact]
        public void CastleBattleTwoEnemiesKilledTogetherWithOneReplacementLeftStillWinTheLevel()
        {
            using (var host = new HostSession())
            {
                // The seeded line has the same "i:2" form that PlayerPref returns, so this run
                // opens at level 2.
                File.WriteAllText(Path.Combine(host.Persistent, "PlayerPrefs.txt"), "CASTLEBATTLE_LU_LEVEL\ti:2\n");
                string output = host.Run(Start("Adventure", "CastleBattle", "Battle_CastleBattle") + "wait 3\n" +
                    "aim ObjPool/Hammer\nbutton-down trigger\nwait 0.2\naim SpawnPoss/0\nbutton-up trigger\nwait 1.5\n" +
                    "aim SpawnPoss/1\nbutton trigger\nwait 0.3\naim SpawnPoss/2\nbutton trigger\nwait 1.5\n" +
                    "texts Battle_CastleBattleView/GoalAndScore\naim SpawnPoss/0\nbutton trigger\nwait 0.5\naim SpawnPoss/1\nbutton trigger\n" +
                    "wait-text Level cleared 5\n", "--lang", "en");
                // "EnemyNumber: 2" is the goal text read after the first three kills.
                Assert.DoesNotContain("! Exception", output);
                Assert.Contains("EnemyNumber: 2\n", output);
                Assert.Contains("\nshown: Level cleared\n", output);
                // Winning level 2 raises the unlock to "i:3".
                Assert.Equal("i:3", host.PlayerPref("CASTLEBATTLE_LU_LEVEL"));
            }
        }

        // Level 1: two enemies killed and 16 weapons thrown to the ground; the 19th lands while the
        // 20th, the last, is in flight and kills the last enemy, which wins the level.
        [Fact]
        public void CastleBattleTheLastWeaponStillInFlightWhenAnEarlierOneLandsWinsTheLevel()
        {
            using (var host = new HostSession())
            {
                // 2 kills plus 8 swords and 8 spears make 18 throws; the next spear is the 19th
                // and is followed at once by the 20th, aimed at SpawnPoss/2, with no wait between
                // them.
                string output = host.Run(Start("Adventure", "CastleBattle", "Battle_CastleBattle") + "wait 3\n" +
                    "aim ObjPool/Sword\nbutton-down trigger\nwait 0.2\naim SpawnPoss/0\nbutton-up trigger\nwait 1\n" +
                    "button-down trigger\naim SpawnPoss/1\nbutton-up trigger\nwait 1\n" +
                    Times(8, "aim ObjPool/Sword\nbutton trigger\nwait 0.7\n") + Times(8, "aim ObjPool/Spear\nbutton trigger\nwait 0.7\n") +
                    "aim ObjPool/Spear\nbutton trigger\nbutton-down trigger\naim SpawnPoss/2\nbutton-up trigger\nwait-text Level cleared 4\n", "--lang", "en");
                Assert.DoesNotContain("! Exception", output);
                Assert.Contains("\nshown: Level cleared\n", output);
                // Only level 1 was won, so the unlock is "i:2".
                Assert.Equal("i:2", host.PlayerPref("CASTLEBATTLE_LU_LEVEL"));
            }
        }

        [Fact]
        public void SkiingAdventureSnowballsClearTheObstaclesAndAnObstacleRunIntoLoses()
        {
            // Level 2 is lost by aiming at Runway1 and never firing until "failed" appears.
            Play("Shooting", "SkiingAdventure", "Battle_SkiingAdventure", "SKIINGADVENTURE_LU_LEVEL",
                "wait 1\naim Runway1\nbutton trigger 60\nwait-text Level cleared 1\n" +
                "wait 1\nbutton trigger\nwait 2\ntexts Battle_SkiingAdventureView/Level\naim Runway1\nwait-text failed 60\n",
                "shown: Level cleared", "Level/Content: 2\n", "shown: failed");
        }

        // A level past the third: with level 3 unlocked, level 3 is won and the trigger
        // starts level 4, which plays to its result.
        [Fact]
        public void SkiingAdventureGoesOnFromTheThirdLevelToTheFourth()
        {
            using (var host = new HostSession())
            {
                // Seeding "i:3" starts at level 3; the win must then show level 4 and store "i:4".
                File.WriteAllText(Path.Combine(host.Persistent, "PlayerPrefs.txt"), "SKIINGADVENTURE_LU_LEVEL\ti:3\n");
                string output = host.Run(Start("Shooting", "SkiingAdventure", "Battle_SkiingAdventure") + "wait 1\naim Runway1\nbutton trigger 40\n" +
                    "wait-text Level cleared 1\nwait 1\nbutton trigger\nwait 2\ntexts Battle_SkiingAdventureView/Level\naim Runway1\nwait-text failed 60\n", "--lang", "en");
                Assert.DoesNotContain("! Exception", output);
                Assert.Contains("shown: Level cleared", output);
                Assert.Contains("Level/Content: 4\n", output);
                Assert.Contains("shown: failed", output);
                Assert.Equal("i:4", host.PlayerPref("SKIINGADVENTURE_LU_LEVEL"));
            }
        }

        [Fact]
        public void DangerousAmbushShotMoversWinAndOneReachingTheEndOfItsRouteLoses()
        {
            // In level 2 one shot aimed at RightPoints/2 misses the movers, so the round counter
            // drops to 29 before the level is lost.
            Play("Shooting", "DangerousAmbush", "Battle_DangerousAmbush", "DANGEROUSAMBUSH_LU_LEVEL", "wait 14\n" +
                Times(2, "aim Man(Clone)\nbutton trigger\nwait 0.4\n") + "wait 3\n" +
                Times(2, "aim Motorbike(Clone)\nbutton trigger\nwait 0.4\n") + "wait-text Level cleared 5\n" +
                "wait 1\nbutton trigger\nwait 2\ntexts Battle_DangerousAmbushView/Level\nwait 14\nfind Man(Clone)[3]\n" +
                "aim RightPoints/2\nbutton trigger\nwait 1\ntexts Battle_DangerousAmbushView/PoliceBar\nwait-text failed 40\n",
                "shown: Level cleared", "Level/Content: 2\n", "? no active object Man(Clone)[3]\n", "bulletNum: 29\n", "shown: failed");
        }

        // All 30 rounds spent, the motorbike shot down first and the man with the 22nd and 23rd: the last
        // round loses at once, and the man, removed 2.5 s after his death (after that round), does not win.
        [Fact]
        public void DangerousAmbushTheLastRoundLosesAndTheLastMoverRemovedAfterItDoesNotWin()
        {
            // One shot followed by a quarter-second pause, the unit the round count below is built
            // from.
            const string Fire = "button trigger\nwait 0.25\n";
            using (var host = new HostSession())
            {
                // The shots add up to 6 + 12 + 2 + 1 + 2 + 7 = 30: the motorbike takes the 19th
                // and 20th, the man the 22nd and 23rd, and the last seven use up the rest.
                string output = host.Run(Start("Shooting", "DangerousAmbush", "Battle_DangerousAmbush") + "wait 9\n" +
                    Times(6, Fire) + "aim RightPoints/2 0 10 0\nwait 1.65\n" + Times(12, Fire) + "wait 1.65\n" +
                    Times(2, "aim Motorbike(Clone)\n" + Fire) + Fire + Times(2, "aim Man(Clone)\n" + Fire) + Times(7, Fire) +
                    "texts Battle_DangerousAmbushView/PoliceBar\nwait-text failed 1\nwait 3\nfind Man(Clone)\nfind TitleTextImg\n" +
                    "wait 1\nbutton trigger\nwait-scene Hall 10\n", "--lang", "en");
                Assert.DoesNotContain("! Exception", output);
                Assert.Contains("bulletNum: 0\n", output);
                Assert.Contains("shown: failed", output);
                // Three seconds after the loss the man is gone, yet the result stays "failed".
                Assert.Contains("> find Man(Clone)\n? no active object Man(Clone)\n", output);
                // The title image on the result screen shows the failure sprite.
                Assert.Contains("TitleTextImg color 1,1,1 sprite shibaiY\n", output);
                Assert.EndsWith("scene Hall\n", output);
                // Level 1 is never won, so no unlock key is saved at all.
                Assert.Null(host.PlayerPref("DANGEROUSAMBUSH_LU_LEVEL"));
            }
        }

        /// <summary>
        /// Four hits on the monster bring the gold to 20; the shop then refuses Skill3 and sells
        /// Skill1. In level 2 the tank moves back and forth until its life bar reads 0.4, and the
        /// defeat dialog is found after the wait.
        /// </summary>
        [Fact]
        public void PolarVehicleTankShootsTheWavesBuysAtTheShopAndLosesWhenItsLifeIsGone()
        {
            // The skill number is appended to this path, giving Skill3 and Skill1 below.
            const string Skills = "click PolarVehicleView/Right/Skill/SkillAll/Skill";
            Play("Adventure", "PolarVehicle", "Battle_PolarVehicle", "POLARVEHICLE_LU_LEVEL", "wait 12\n" +
                "aim Monster0001/Body\n" + Times(4, "button trigger\nwait 0.6\n") + "texts PolarVehicleView/Right/Skill/Gold\n" +
                Skills + "3\ntexts FlyMsg\npress s\nwait 0.5\nrelease s\nwait 1\n" + Skills + "1\n" + Skills + "1\ntexts FlyMsg\nwait 6\n" +
                Times(4, "aim Monster0001/Body\nbutton trigger\nwait 0.6\n") + "find PolarVehicleView/DialogView/DefBtn/DefBtn\n" +
                "wait 1\nbutton trigger\nwait 2\ntexts PolarVehicleView/GameLevel_Image\n" +
                "wait 11\n" + Times(8, "press s\nframes 3\nrelease s\nwait 0.4\npress w\nframes 3\nrelease w\nwait 0.4\n") +
                "find Left/Blood/MyBloodBg/MyBlood\n" +
                "wait 60\nfind PolarVehicleView/DialogView/DefBtn/DefBtn\n",
                "GoldText: 20\n", "MsgContent: Not enough gold\n", "MsgContent: Bought\n", "? no active object PolarVehicleView/DialogView/DefBtn",
                "GameLevel_Text: 2\n", "MyBlood color 1,1,1 fill 0.4\n", "found GameMgr/2DRoot/OverlayUI/UIRoot/PolarVehicleView/DialogView/DefBtn");
        }

        /// <summary>
        /// Level 1 is won after ten pairs of shots at the two spawn points; level 2 is then left to
        /// the zombies until "failed" appears.
        /// </summary>
        [Fact]
        public void ZombieEncirclingSurvivedTillDawnWinsAndZombiesBitingLose()
        {
            Play("Adventure", "ZombieEncircling", "Battle_ZombieEncircling", "ZOMBIEENCIRCLING_LU_LEVEL", "wait 12\n" +
                Times(10, "aim EnemySpawn/0\nbutton trigger\nwait 0.7\naim EnemySpawn/1\nbutton trigger\nwait 0.7\n") +
                "key n\nwait-text Level cleared 70\nwait 1\nbutton trigger\nwait 2\ntexts Battle_ZombieEncirlingView/Level\nwait-text failed 120\n",
                "shown: Level cleared", "Level/Content: 2\n", "shown: failed");
        }

        /// <summary>
        /// Six shots at the first monster and eight at the second win level 1. In level 2 one shot
        /// at the ground leaves 19 rounds in Gun1, and the defeat dialog appears within the
        /// 100-second wait.
        /// </summary>
        [Fact]
        public void HuntingTitanMonstersAndBossShotDownWinAndTheirBlowsLose()
        {
            Play("Adventure", "HuntingTitan", "Battle_HuntingTitan", "HUNTINGTITAN_LU_LEVEL", "wait 12\nkey n\nwait 1\n" +
                Times(6, "aim TitanMonster10001/BoxCollider\nbutton trigger\nwait 0.3\n") +
                Times(8, "aim TitanMonster10002/BoxCollider\nbutton trigger\nwait 0.3\n") + "wait 2\ntexts HuntingTitanView/GameLevel_Image\n" +
                Times(3, "key n\nwait 1\n") + "aim Ground\nbutton trigger\nwait 1\ntexts HuntingTitanView/Botton/Gun1\n" +
                "wait 100\nfind HuntingTitanView/DialogView/DefBtn/DefBtn\nlog\n",
                "胜利", "GameLevel_Text: 2\n", "Gun1/GunNum: 19\n", "found GameMgr/2DRoot/OverlayUI/UIRoot/HuntingTitanView/DialogView/DefBtn");
        }
    }
}
