/*
 * Drives each puzzle, sports, adventure, shooting and quiz game through a HostSession, always in
 * English. Open and Start build the command script that reaches a game's level list or its first
 * level. Each test then either runs a fixed script with Run, or plays in turns with Play and reads
 * what each command printed to choose the next aim. The checks read the printed lines: the result
 * texts, the second level's defeat through AssertLostToTheHall, and, through AssertLevelTwoKept,
 * the saved level key and a fresh run that reuses the same persistent folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // The puzzle and quiz games, each from its hall tile: level 1 won (and still unlocked after a
    // restart), the next level taken from the result panel and lost there, back to the hall.
    public class PuzzleTests
    {
        /// <summary>
        /// Waits up to 20 for the Hall scene, closes its opening dialog, picks the category tab,
        /// then the game's tile in that category's Normal list. For example, Open("Puzzle",
        /// "MemoryRoom") clicks HallView/Sort/Viewport/Content/Puzzle and then
        /// HallView/AllPanel/Puzzle/Normal/Viewport/Content/MemoryRoom. The script ends with a
        /// newline so that more commands can be appended.
        /// </summary>
        static string Open(string category, string game)
        {
            return "wait-scene Hall 20\nclick DialogView/IKnowBtnIma/IKnowBtn\nclick HallView/Sort/Viewport/Content/" + category +
                "\nclick HallView/AllPanel/" + category + "/Normal/Viewport/Content/" + game + "\n";
        }

        /// <summary>
        /// The game name has to match both the tile and the scene, since the script waits up to 20
        /// for the scene named "Battle_" plus that name, then one more second before the caller's
        /// commands.
        /// </summary>
        static string Start(string category, string game)
        {
            return Open(category, game) + "click SCPView/StartGame\nwait-scene Battle_" + game + " 20\nwait 1\n";
        }

        // The won level is saved, and a new start of the program selects the next one.
        static void AssertLevelTwoKept(HostSession host, string category, string game, string key)
        {
            // PlayerPref returns the raw text after the key and its tab, so the expected value
            // includes the "i:" part.
            Assert.Equal("i:2", host.PlayerPref(key));
            // Run starts a new process on the same Persistent folder, so only what the game saved
            // carries over. The find must print a path ending in /Level2 on a line that also holds
            // on=True.
            Assert.Matches(@"found \S+/Level2 .*on=True", host.Run(Open(category, game) + "find Level2\n"));
        }

        // What shows after the next level began (its last "wait 1.5"): the lost result, then the hall.
        static void AssertLostToTheHall(string output, string lostSign)
        {
            // Takes the tail from the last echoed "> wait 1.5" command, which these scripts send
            // just as the next level begins. If that echo were absent, LastIndexOf would give -1
            // and Substring would throw.
            string after = output.Substring(output.LastIndexOf("> wait 1.5", StringComparison.Ordinal));
            Assert.Contains(lostSign, after);
            Assert.Contains("\nscene Hall", after);
            // Unlike the two checks above, this one scans the whole output: no line of the run may
            // start with "! ".
            Assert.DoesNotContain("\n! ", output);
        }

        /// <summary>
        /// Always passes --lang en, so the result texts the tests assert are the English ones.
        /// </summary>
        static string Play(HostSession host, Action<Func<string, string>> play)
        {
            return host.Play(play, "--lang", "en");
        }

        // The result panel's button to the next level, or back to the hall, once it has popped up.
        const string Won = "wait 1\nclick DialogView/VicBtn/VicBtn\nwait 1.5\n";
        // The stars on the victory panel.
        const string Stars = "wait 1\nfind VictoryDefeated/Start/StartBg1/Start1\nfind VictoryDefeated/Start/StartBg2/Start2\nfind VictoryDefeated/Start/StartBg3/Start3";
        /// <summary>
        /// Finds the defeat button before clicking it, so the output records the "found
        /// …/DefBtn/DefBtn" line that several tests give AssertLostToTheHall as the lost sign.
        /// </summary>
        const string Lost = "wait 1\nfind DialogView/DefBtn/DefBtn\nclick DialogView/DefBtn/DefBtn\nwait-scene Hall\n";

        /// <summary>
        /// Played in turns because the flashed blocks differ from round to round and must be read
        /// from the output before they are shot.
        /// </summary>
        [Fact]
        public void MemoryRoomWonByTurningTheFlashedBlocksAndLostByAWrongOne()
        {
            using (var host = new HostSession())
            {
                // flashed appends the wall number to this prefix and asks for Block0 to Block8.
                // Its regex drops any block whose colour starts with 1,1,1 and keeps names such as
                // "Wall0/Block3", which are then aimed at under "Blocks/".
                const string Wall = "Battle_MemoryRoomMgr/fangjian1/Blocks/Wall";
                // The blocks of a wall the round flashed: coloured, where the rest stay white.
                Func<Func<string, string>, int, string[]> flashed = (send, wall) =>
                    Regex.Matches(send(string.Concat(Enumerable.Range(0, 9).Select(b => "find " + Wall + wall + "/Block" + b + "\n"))), @"(Wall\d/Block\d) color (?!1,1,1)")
                        .Select(m => m.Groups[1].Value).ToArray();
                string output = Play(host, send =>
                {
                    send(Start("Puzzle", "MemoryRoom") + "wait 6");
                    // Three rounds on level 1, each reading wall 0 and shooting its coloured
                    // blocks in the order they were printed, 1.2 seconds apart. The wait of 6
                    // after each round comes before the next read.
                    for (int round = 0; round < 3; round++)
                    {
                        foreach (string block in flashed(send, 0)) send("aim Blocks/" + block + "\nbutton trigger\nwait 1.2");
                        send("wait 6");
                    }
                    // Closes the result dialog with its back button, waits 7, and prints Level, so
                    // that "Level/Content: 2" is in the output before level 2 is played.
                    send("texts Battle_MemoryRoomView/Dialog\nclick DefeatOrVictory/backBtn/Button\nwait 7\ntexts Battle_MemoryRoomView/Level");
                    // Wall 1's coloured blocks are read at this point, so the wrong block chosen
                    // below is one that was not among them.
                    string[] shown = flashed(send, 1);
                    // Shoots a wall 0 block on level 2. Its FlyMsg text is the "Finish the
                    // previous painting first" line the test expects.
                    send("aim Blocks/Wall0/Block4\nbutton trigger\nframes 3\ntexts FlyMsg");
                    // Takes the lowest-numbered wall 1 block not flashed. If all nine had been
                    // coloured, First would throw InvalidOperationException.
                    string wrong = Enumerable.Range(0, 9).Select(b => "Wall1/Block" + b).First(b => !shown.Contains(b));
                    send("aim Blocks/" + wrong + "\nbutton trigger\nwait 1.5\ntexts Battle_MemoryRoomView/Dialog\nbutton trigger\nwait-scene Hall");
                });

                Assert.Contains("Dialog/ContentTxt: Level cleared!", output);
                Assert.Contains("Level/Content: 2", output);
                Assert.Contains("MsgContent: Finish the previous painting first", output);
                AssertLostToTheHall(output, "ContentTxt: You failed. Try again!");
                AssertLevelTwoKept(host, "Puzzle", "MemoryRoom", "MEMORYROOM_LU_LEVEL");
            }
        }

        /// <summary>
        /// Three trigger presses 1.1 seconds apart make up the whole level 1 run; the Middle panel
        /// is then printed, where the test expects StarNum 0. On level 2, one press and 3 seconds
        /// of waiting bring up the Defeated panel before Lost.
        /// </summary>
        [Fact]
        public void JumpBirdWonThroughTheRingsAndLostOnTheFloor()
        {
            using (var host = new HostSession())
            {
                string output = host.Run(Start("Sports", "JumpBird") +
                    string.Concat(Enumerable.Repeat("button trigger\nwait 1.1\n", 3)) +
                    "texts JumpBirdView/Middle\n" + Won + "texts JumpBirdView/GameLevel_Image\n" +
                    "button trigger\nwait 3\nfind VictoryDefeated/Defeated\n" + Lost, "--lang", "en");

                Assert.Contains("Star/StarNum: 0", output);
                Assert.Contains("GameLevel_Text: 2", output);
                AssertLostToTheHall(output, "found GameMgr/2DRoot/OverlayUI/UIRoot/JumpBirdView/DialogView/VictoryDefeated/Defeated");
                AssertLevelTwoKept(host, "Sports", "JumpBird", "JUMPBIRD_LU_LEVEL");
            }
        }

        // The bird reaches the floor while the cancelled exit prompt is still closing: the defeat
        // takes over the dialog.
        [Fact]
        public void JumpBirdLostOnTheFloorWhileTheCancelledExitPromptCloses()
        {
            using (var host = new HostSession())
            {
                // One press, the back button 0.3 seconds later, the cancel 0.9 seconds after that,
                // and only 0.5 seconds more before the Defeated panel must be found.
                string output = host.Run(Start("Sports", "JumpBird") + "button trigger\nwait 0.3\nclick JumpBirdView/BackHall_Button\nwait 0.9\n" +
                    "click DialogView/CancelBtnIma/CancelBtn\nwait 0.5\nfind VictoryDefeated/Defeated\n" + Lost, "--lang", "en");

                Assert.Contains("found GameMgr/2DRoot/OverlayUI/UIRoot/JumpBirdView/DialogView/VictoryDefeated/Defeated", output);
                // The click echo and the "> wait-scene Hall" echo must be adjacent lines, so
                // nothing else may be printed between the defeat click and the next command.
                Assert.Contains("clicked GameMgr/2DRoot/OverlayUI/UIRoot/JumpBirdView/DialogView/DefBtn/DefBtn\n> wait-scene Hall\nscene Hall", output);
            }
        }

        [Fact]
        public void OutOfMazeWonAtTheExitAndLostToTheGhost()
        {
            using (var host = new HostSession())
            {
                // Holding w for 4 seconds takes level 1 to its exit. Level 2 aims at Home0 and
                // holds w for 3 seconds, which must end in the defeat dialog that Lost finds.
                string output = host.Run(Start("Adventure", "OutOfMaze") + "press w\nwait 4\nrelease w\n" + Won +
                    "texts OutOfMazeView/GameLevel_Image\naim Home0\npress w\nwait 3\nrelease w\n" + Lost, "--lang", "en");

                Assert.Contains("GameLevel_Text: 2", output);
                AssertLostToTheHall(output, "found GameMgr/2DRoot/OverlayUI/UIRoot/OutOfMazeView/DialogView/DefBtn/DefBtn");
                AssertLevelTwoKept(host, "Adventure", "OutOfMaze", "OUTOFMAZE_LU_LEVEL");
            }
        }

        // The exit is reached while the cancelled exit prompt is still closing: the victory takes
        // over the dialog.
        [Fact]
        public void OutOfMazeWonAtTheExitWhileTheCancelledExitPromptCloses()
        {
            using (var host = new HostSession())
            {
                // w stays held across the prompt: pressed, prompt opened 2 seconds in, cancelled
                // 0.9 seconds later, released 0.6 seconds after that, 3.5 seconds in all. The
                // VicBtn click that Won makes is then expected in the output.
                string output = host.Run(Start("Adventure", "OutOfMaze") + "press w\nwait 2\nclick OutOfMazeView/BackHall_Button\nwait 0.9\n" +
                    "click DialogView/CancelBtnIma/CancelBtn\nwait 0.6\nrelease w\n" + Won + "texts OutOfMazeView/GameLevel_Image\n", "--lang", "en");

                Assert.Contains("clicked GameMgr/2DRoot/OverlayUI/UIRoot/OutOfMazeView/DialogView/VicBtn/VicBtn", output);
                Assert.Contains("GameLevel_Text: 2", output);
            }
        }

        [Fact]
        public void AgentTaskWonOnTheTargetsHeadAndLostOnAPasser()
        {
            using (var host = new HostSession())
            {
                // The first shot is aimed at the UI camera rather than at anyone, and the first
                // TipsPanle print must not yet hold the victory text. The shot at ManA's head then
                // clears level 1, and level 2 is lost on a ManC clone.
                string output = host.Run(Start("Shooting", "AgentTask") + "wait 4\n" +
                    "aim GameMgr/UICamera\nbutton trigger\nwait 1\ntexts Battle_AgentTaskView/TipsPanle\n" +
                    "aim Battle_AgentTaskMgr/ObjPool/ManA/Head\nbutton trigger\nwait 6\ntexts Battle_AgentTaskView/TipsPanle\n" +
                    "button trigger\nwait 1.5\nwait 4\ntexts Battle_AgentTaskView/Level\n" +
                    "aim Battle_AgentTaskMgr/ObjPool/ManC(Clone)\nbutton trigger\nwait 5\ntexts Battle_AgentTaskView/TipsPanle\n" +
                    "click TipsPanle/defeated/backBtn\nwait-scene Hall\n", "--lang", "en");

                // Everything printed before the head shot's aim echo. If that echo were missing,
                // IndexOf would give -1 and Substring(0, -1) would throw.
                string missed = output.Substring(0, output.IndexOf("> aim Battle_AgentTaskMgr/ObjPool/ManA", StringComparison.Ordinal));
                Assert.DoesNotContain("victory/VictoryStr", missed);
                Assert.Contains("victory/VictoryStr: Level cleared!", output);
                Assert.Contains("Level/Content: 2", output);
                AssertLostToTheHall(output, "defeated/defeatedStr: You failed. Try again!");
                AssertLevelTwoKept(host, "Shooting", "AgentTask", "AGENTTASK_LU_LEVEL");
            }
        }

        [Fact]
        public void DoArithmeticWonOnTheRightAnswersAndLostOnThreeWrongOnes()
        {
            using (var host = new HostSession())
            {
                // Shoots, as each comes, the monster whose answer solves the problem shown (then waits
                // for the next problem) or one whose answer does not.
                Action<Func<string, string>, bool, int> shoot = (send, right, shots) =>
                {
                    // Holds the problem last answered right, so the same problem is not shot again
                    // while the next one is still coming. Wrong shots leave it null.
                    string solved = null;
                    for (int turn = 0; turn < 80 && shots > 0; turn++)
                    {
                        // Each turn prints the problem and the monster pool; the monsters' answers
                        // come out as "Front:" lines.
                        string seen = send("texts Problems/ProblemStr\ntexts scene/MonsterPool");
                        // × and ÷ are replaced so that DataTable.Compute can evaluate the text.
                        // For example, "3×4" becomes "3*4", and the computed value, turned to
                        // text, is compared with the Front texts.
                        string problem = Regex.Match(seen, @"ProblemStr: (\S+)").Groups[1].Value.Replace('×', '*').Replace('÷', '/');
                        string answer = Convert.ToString(new System.Data.DataTable().Compute(problem, null));
                        // (a == answer) == right picks the first Front equal to the answer when
                        // right is true, or the first that differs when it is false.
                        string target = Regex.Matches(seen, @"Front: (\S+)").Select(m => m.Groups[1].Value).FirstOrDefault(a => (a == answer) == right);
                        // Waits half a second and reads again when no monster fits yet or the
                        // problem is the one just solved. The 80-turn cap ends the helper instead
                        // of letting it loop forever.
                        if (target == null || problem == solved) { send("wait 0.5"); continue; }
                        // A shot the walking monster has left behind misses: the next turn shoots again.
                        if (!send("aim-text " + target + "\nbutton trigger\nwait 1.2\ntexts FlyMsg\nfind StartBg3/Start3").Contains("MsgContent: ")) continue;
                        // A shot counts only once a FlyMsg appears. After a right answer the
                        // problem is remembered, so the loop waits for a new one.
                        solved = right ? problem : null;
                        shots--;
                    }
                };
                string output = Play(host, send =>
                {
                    send(Start("Puzzle", "DoArithmetic") + "button trigger\nwait 1");
                    // One wrong shot before the three right ones, which costs one star; the
                    // asserts below expect Start1 alone on the victory panel.
                    shoot(send, false, 1);
                    shoot(send, true, 3);
                    send(Stars);
                    send(Won + "texts DoArithmeticView/GameLevel_Image\nbutton trigger\nwait 1");
                    // Three wrong answers on level 2, which is how this test loses it before Lost
                    // clicks the defeat button.
                    shoot(send, false, 3);
                    send(Lost);
                });

                Assert.Contains("MsgContent: Wrong answer!", output);
                Assert.Contains("? no active object StartBg3/Start3", output);
                // One star was left (a wrong answer and a lost problem): the victory panel shows that one alone.
                Assert.Contains("DoArithmeticView/DialogView/VictoryDefeated/Start/StartBg1/Start1", output);
                Assert.Contains("? no active object VictoryDefeated/Start/StartBg2/Start2", output);
                Assert.Contains("GameLevel_Text: 2", output);
                AssertLostToTheHall(output, "found GameMgr/2DRoot/OverlayUI/UIRoot/DoArithmeticView/DialogView/DefBtn/DefBtn");
                AssertLevelTwoKept(host, "Puzzle", "DoArithmetic", "DOARITHMETIC_LU_LEVEL");
            }
        }

        [Fact]
        public void RememberWordWonByTheRightWordsInTimeAndLostOnWrongOnes()
        {
            using (var host = new HostSession())
            {
                // Maps the word printed in WordStr to the English word expected on the right
                // bubble. A word not in the map would throw KeyNotFoundException.
                var english = new Dictionary<string, string> { ["苹果"] = "apple", ["香蕉"] = "banana", ["猫"] = "cat", ["狗"] = "dog", ["鱼"] = "fish", ["书"] = "book", ["太阳"] = "sun", ["月亮"] = "moon", ["树"] = "tree" };
                // Shoots bubbles whose word is right (three, short of a bonus round) or wrong, until the
                // round's result shows.
                Action<Func<string, string>, bool> shoot = (send, right) =>
                {
                    // shots grows only on turns that found a fitting bubble, so at most three are
                    // shot; after that, turns only look for the result. The helper returns when
                    // the result dialog is found, or after 80 turns.
                    for (int turn = 0, shots = 0; turn < 80; turn++)
                    {
                        string seen = send("wait 0.3\ntexts Word/WordStr\ntexts scene/BubblePool\nfind DialogView/VictoryDefeated");
                        // "found" appears only when the find of DialogView/VictoryDefeated
                        // succeeds, so this return happens once the round's result is on screen.
                        if (seen.Contains("found")) return;
                        // The shown word sits inside a colour tag, and the regex takes only the
                        // text between the tags.
                        string answer = english[Regex.Match(seen, @"WordStr: <color=#\w+>(.+?)</color>").Groups[1].Value];
                        string word = Regex.Matches(seen, @"/Word: (\S+)").Select(m => m.Groups[1].Value).FirstOrDefault(w => (w == answer) == right);
                        if (word != null && shots++ < 3) send("aim-text " + word + "\nbutton trigger\nwait 0.3\ntexts FlyMsg\ntexts Right/ArithmeticName");
                    }
                };
                string output = Play(host, send =>
                {
                    // The back dialog, cancelled, pauses the round timer; the round still ends on time.
                    send(Start("Puzzle", "RememberWord") + "click RememberWordView/BackHall_Button\nwait 1\nclick RememberWordView/DialogView/CancelBtnIma/CancelBtn\nwait 1");
                    // Right words on level 1, then the stars are printed; the test expects Start2
                    // but not Start3.
                    shoot(send, true);
                    send(Stars);
                    send(Won + "texts RememberWordView/GameLevel_Image");
                    // Wrong words on level 2 until its result shows, then Lost clicks the defeat
                    // button.
                    shoot(send, false);
                    send(Lost);
                });

                Assert.Contains("MsgContent: Correct!", output);
                Assert.Matches(@"ArithmeticNumStr: [1-9]\d", output);
                Assert.Contains("RememberWordView/DialogView/VictoryDefeated/Start/StartBg2/Start2", output);
                Assert.Contains("? no active object VictoryDefeated/Start/StartBg3/Start3", output);
                Assert.Contains("GameLevel_Text: 2", output);
                AssertLostToTheHall(output, "found GameMgr/2DRoot/OverlayUI/UIRoot/RememberWordView/DialogView/DefBtn/DefBtn");
                AssertLevelTwoKept(host, "Puzzle", "RememberWord", "REMEMBERWARD_LU_LEVEL");
            }
        }

        [Fact]
        public void IdiomEliminateWonByShootingEachPhrasesCharactersAndLostOnTimeThatGoesOnAfterACancelledExitPrompt()
        {
            using (var host = new HostSession())
            {
                // The four phrases the test tries to spell from the wall's blocks, four characters
                // each.
                string[] phrases = { "一心一意", "三心二意", "自言自语", "五颜六色" };
                const string Wall = "scene/LawnScene/LawnScene/IdiomEliminate/";
                string output = Play(host, send =>
                {
                    // Aims at block 1/1 and triggers it twice, printing its colour after each
                    // press; the test expects two different colours. The 40-second wait comes
                    // before any phrase is shot.
                    send(Start("Puzzle", "IdiomEliminate") + "aim " + Wall + "1/1\nbutton trigger\nwait 0.5\nfind " + Wall + "1/1\n" +
                        "button trigger\nwait 0.5\nfind " + Wall + "1/1\nwait 40");
                    // Maps each block's "row/col" key, such as "1/1", to the single character its
                    // WordStr shows.
                    var blocks = Regex.Matches(send("texts " + Wall), @"IdiomEliminate/(\d/\d)/WordStr: (\S)").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
                    foreach (string phrase in phrases)
                    {
                        var picks = new List<string>();
                        foreach (char c in phrase)
                        {
                            // Takes the first block that shows this character and is not yet
                            // picked. In 一心一意 the two 一 characters therefore take two different
                            // blocks.
                            string block = blocks.Keys.FirstOrDefault(b => blocks[b] == c.ToString() && !picks.Contains(b));
                            if (block != null) picks.Add(block);
                        }
                        // A phrase is shot only when all four of its characters were found on free
                        // blocks; otherwise it is skipped.
                        if (picks.Count < 4) continue;
                        // Shot blocks are removed, so a later phrase cannot pick them again.
                        foreach (string block in picks) { send("aim " + Wall + block + "\nbutton trigger\nwait 0.5"); blocks.Remove(block); }
                    }
                    // After the win, level 2's back prompt is cancelled and 91 seconds go by with
                    // no shot, so level 2 runs out of time and Lost clicks the defeat button.
                    send(Stars + "\n" + Won + "texts IdiomEliminateView/GameLevel_Image\nclick IdiomEliminateView/BackHall_Button\nwait 1\n" +
                        "click IdiomEliminateView/DialogView/CancelBtnIma/CancelBtn\nwait 91\n" + Lost);
                });

                Assert.Contains("1/1 color 0.23,0.26,0.28", output);
                Assert.Contains("1/1 color 0.35,0.76,0.87", output);
                // Won with between 30 and 60 of its 90 seconds left: two stars.
                Assert.Contains("found GameMgr/2DRoot/OverlayUI/UIRoot/IdiomEliminateView/DialogView/VictoryDefeated/Start/StartBg2/Start2", output);
                Assert.Contains("? no active object VictoryDefeated/Start/StartBg3/Start3", output);
                Assert.Contains("GameLevel_Text: 2", output);
                AssertLostToTheHall(output, "found GameMgr/2DRoot/OverlayUI/UIRoot/IdiomEliminateView/DialogView/DefBtn/DefBtn");
                AssertLevelTwoKept(host, "Puzzle", "IdiomEliminate", "IDIOMELIMINATE_LU_LEVEL");
            }
        }

        /// <summary>
        /// Maps each riddle's English text to the name of the fish that answers it. A riddle not
        /// listed here throws KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<string, string> RiddleFish = new Dictionary<string, string>
        {
            ["Sharp teeth, king of the sea"] = "shayu", ["Carries its house on its back"] = "haigui", ["Its nose is a long sword"] = "jianyu",
        };

        // Shoots, at each riddle shown, a fish that answers it (or, where right says not, one that does
        // not) until the result shows.
        static void ShootRiddles(Func<string, string> send, Func<bool> right)
        {
            for (int turn = 0; turn < 20; turn++)
            {
                // "tree scene/FishPool 1" lists the pool's children. Each fish name is taken from
                // a line indented by two spaces and followed by " [".
                string seen = send("texts Word/Riddle\ntree scene/FishPool 1\nfind DialogView/VictoryDefeated");
                // Returns as soon as the result dialog is found; otherwise at most 20 turns are
                // played.
                if (seen.Contains("found")) return;
                string riddle = Regex.Match(seen, @"Word/Riddle: (.+)").Groups[1].Value;
                // An empty riddle text means none is shown yet, so the turn only waits half a
                // second.
                if (riddle.Length == 0) { send("wait 0.5"); continue; }
                string answer = RiddleFish[riddle];
                // right is called once per riddle shot, so a function that counts its calls can
                // vary the answers, as the last test does.
                bool shootRight = right();
                // First throws InvalidOperationException if no fish in the pool fits the choice.
                string target = Regex.Matches(seen, @"^  (\w+) \[", RegexOptions.Multiline).Select(m => m.Groups[1].Value).First(f => (f == answer) == shootRight);
                send("aim scene/FishPool/" + target + "\nbutton trigger\nwait 1\ntexts FlyMsg\nwait 2.5");
            }
        }

        [Fact]
        public void GuessRiddleWonOnTheFishThatAnswersAndLostOnOthers()
        {
            using (var host = new HostSession())
            {
                string output = Play(host, send =>
                {
                    send(Start("Shooting", "GuessRiddle"));
                    // A first shot at denglongyu, a fish that answers none of the listed riddles.
                    // The test still expects level 1 to end with the second star and not the
                    // third.
                    send("aim scene/FishPool/denglongyu\nbutton trigger\nwait 3.5");
                    ShootRiddles(send, () => true);
                    send(Stars);
                    send(Won + "texts GuessRiddleView/GameLevel_Image");
                    ShootRiddles(send, () => false);
                    send(Lost);
                });

                Assert.Contains("MsgContent: Correct!", output);
                Assert.Contains("GuessRiddleView/DialogView/VictoryDefeated/Start/StartBg2/Start2", output);
                Assert.Contains("? no active object VictoryDefeated/Start/StartBg3/Start3", output);
                Assert.Contains("GameLevel_Text: 2", output);
                AssertLostToTheHall(output, "found GameMgr/2DRoot/OverlayUI/UIRoot/GuessRiddleView/DialogView/DefBtn/DefBtn");
                AssertLevelTwoKept(host, "Shooting", "GuessRiddle", "GUESSRIDDLE_LU_LEVEL");
            }
        }

        [Fact]
        public void GuessRiddleWonByAWrongLastAnswerWithAStarLeft()
        {
            using (var host = new HostSession())
            {
                // Level 1 asks two or three riddles: the first answered right, the others wrong, so the
                // last answer is wrong with a star left.
                int shots = 0;
                string output = Play(host, send =>
                {
                    send(Start("Shooting", "GuessRiddle"));
                    // shots++ == 0 is true on the first call only, so the first riddle is answered
                    // right and every later one wrong.
                    ShootRiddles(send, () => shots++ == 0);
                    send(Won + "texts GuessRiddleView/GameLevel_Image");
                });

                Assert.Contains("MsgContent: Wrong answer!", output);
                Assert.Contains("GameLevel_Text: 2", output);
                // Besides the cleared level, the run must print no line starting with "! ".
                Assert.DoesNotContain("\n! ", output);
            }
        }
    }
}
