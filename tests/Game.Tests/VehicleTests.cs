using System.Linq;
using Xunit;

namespace Game.Tests
{
    // The flying, shooting and vehicle games, each from the hall's tile: level 1 won and saved, the
    // next level loaded, then lost, and back to the hall.
    public class VehicleTests
    {
        const string ToHall = "wait-scene Hall 20\nclick DialogView/IKnowBtnIma/IKnowBtn\n";

        static string Start(string category, string tile, string scene)
        {
            return ToHall + (category == null ? "" : "click HallView/Sort/Viewport/Content/" + category + "\n") +
                "click " + tile + "\n" + (scene == "Battle_OceanFishing" ? "" : "click SCPView/StartGame\n") +
                "wait-scene " + scene + " 20\n";
        }

        // Aims at each target in turn and pulls the trigger, the given times over.
        static string Shots(int times, params string[] targets)
        {
            return string.Concat(Enumerable.Repeat(string.Concat(targets.Select(t => "aim " + t + "\nbutton trigger\nwait 0.6\n")), times));
        }

        static string Run(HostSession host, string commands)
        {
            return host.Run(commands, "--lang", "en");
        }

        [Fact]
        public void PlaneFightingWonByItsKillsUnlocksTheNextLevelWhichTheTimerLoses()
        {
            using (var host = new HostSession())
            {
                string o = Run(host, Start(null, "Hot/One/PlaneFighting", "Battle_PF") +
                    "wait 1\nbutton trigger\nframes 3\ntree PoolRoot 1\nwait 1\ntree PoolRoot 1\n" +
                    "wait 2\nbutton-down trigger\n" + string.Concat(Enumerable.Repeat("aim Plane0(Clone)\naim Plane1(Clone)\nwait-text Shot down 1\n", 8)) +
                    "button-up trigger\nfind DialogView/VictoryDefeated/Victory\ntexts Battle_PFView/DialogView\n" +
                    "wait 1\nbutton trigger\nwait-scene Battle_PF\nwait 1\ntexts Battle_PFView/Level\n" +
                    "wait 125\nfind DialogView/VictoryDefeated/Defeated\nclick DialogView/DefBtn/DefBtn\nwait-scene Hall\nfind SCPView\n");
                Assert.Contains("  BBullet(Clone) [", o);
                Assert.Contains("  BBullet(Clone) (inactive) [", o);
                Assert.Contains("found GameMgr/2DRoot/ARCameraUI/UIRoot/Battle_PFView/DialogView/VictoryDefeated/Victory", o);
                Assert.Contains("DialogView/nowkillEnemyNumValue: 5", o);
                Assert.Contains("Level/Content: 2", o);
                Assert.Contains("found GameMgr/2DRoot/ARCameraUI/UIRoot/Battle_PFView/DialogView/VictoryDefeated/Defeated", o);
                Assert.Contains("found GameMgr/2DRoot/UICameraUI/UIRoot/SCPView", o);
                Assert.Equal("i:2", host.PlayerPref("PLANE_FIGHTING_LEVEL"));
                o = Run(host, "wait-scene Hall 20\nclick Hot/One/PlaneFighting\nfind SelectLevelPlane/Plane/Plane0/Level2\n");
                Assert.Contains("Plane0/Level2 color 1,1,1 on=True", o);
            }
        }
    }
}
