/*
 * Runs the GunBattle LAN mode end to end through scripted host sessions. The hosted-room test
 * creates and readies a room, fires once, waits for the match clock to run out and returns to the
 * hall. The other two tests pass an output-line callback to Run. Each time a "> wait-real" echo
 * appears, it sends a datagram built by Announce, so the room list changes while the program is
 * waiting in real time. Announce builds a length-prefixed frame: a type id followed by a
 * serialized RoomItem.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // The LAN battle: a room hosted for one player and played to the end of its clock, and rooms
    // announced by other phones, which here are datagrams this test sends to the game's port on
    // loopback while the program runs (each after the program has echoed a wait-real).
    public class GunBattleTests
    {
        /// <summary>
        /// Dismisses the hall's first dialog and opens GunBattle from the Adventure panel, which
        /// brings up the RoomScp room screens used by every test.
        /// </summary>
        const string ToLobby =
            "wait-scene Hall 20\n" +
            "click DialogView/IKnowBtnIma/IKnowBtn\n" +
            "click HallView/Sort/Viewport/Content/Adventure\n" +
            "click HallView/AllPanel/Adventure/Normal/Viewport/Content/GunBattle\n";

        [Fact]
        public void HostedMatchRunsToGameOverAndBackToTheHall()
        {
            using (var session = new HostSession())
            {
                string output = session.Run(ToLobby +
                    "type RoomScp/CreateRoom/PlayerNameInput Alice\n" +
                    "click RoomScp/CreateRoom/CreateBtn\n" +
                    "click RoomScp/SelectMap/SureBtn\n" +
                    "type RoomScp/CreateRoomSet/RoomNameInput Room1\n" +
                    "click RoomScp/CreateRoomSet/CreateBtn\n" +
                    "frames 5\n" +
                    "click LobbyPlayer(Clone)/ReadyButton\n" +
                    "wait-scene GunBattleScene1\n" +
                    "wait 2\n" +
                    "button trigger 1\n" +
                    "texts GunBattleView/Botton/Gun/GunNum\n" +
                    "wait-text Match over 130\n" +
                    "wait 1\n" +
                    "texts GunBattleView/TipsPanle/GameOver/PlayerList\n" +
                    "click GunBattleView/TipsPanle/GameOver/BackRoomBtn\n" +
                    "wait-scene Hall\n" +
                    "click NetSCPView/RoomScp/CreateRoom/LeaveRoomBtn\n" +
                    "frames 2\n" +
                    "find HallView\n" +
                    "log all\n", "--lang", "en");

                Assert.DoesNotContain("! Exception", output);
                Assert.Contains("OnSetRoom: 127.0.0.1  ss 0 1  Room1", output);
                Assert.Contains("scene GunBattleScene1", output);
                // Takes the first GunNum text printed after the one-second trigger. A count under
                // 300 is taken as proof that a shot was fired, and the failure message shows the
                // count.
                int shells = int.Parse(Regex.Match(output, @"Gun/GunNum: (\d+)").Groups[1].Value);
                Assert.True(shells < 300, "no shot fired: " + shells);
                Assert.Contains("shown: Match over", output);
                Assert.Contains("Content/Alice/PlayerName: Alice", output);
                // Checks only the output after the back-to-room click, because "scene Hall" was
                // already printed at the start of the run. If the echo is missing, IndexOf returns
                // -1, Substring throws and the test fails.
                string after = output.Substring(output.IndexOf("> click GunBattleView/TipsPanle/GameOver/BackRoomBtn", StringComparison.Ordinal));
                Assert.Contains("scene Hall", after);
                Assert.Contains("found GameMgr/2DRoot/UICameraUI/UIRoot/HallView", after);
            }
        }

        [Fact]
        public void RoomAnnouncedOnLoopbackIsListedAndDeleted()
        {
            // Counts wait-real echoes so the first one announces Room9 with type id 10002 and the
            // second deletes it with 10003. Each datagram arrives during the two real seconds that
            // follow.
            int marker = 0;
            using (var session = new HostSession())
            {
                string output = session.Run(ToLobby +
                    "wait-real 2\n" +
                    "texts RoomScp/CreateRoom/RoomList\n" +
                    "wait-real 2\n" +
                    "find RoomScp/CreateRoom/RoomList/127.0.0.1\n",
                    line =>
                    {
                        if (!line.StartsWith("> wait-real")) return;
                        if (marker++ == 0) Announce(10002, "ss", "Room9", 1, 4);
                        else Announce(10003, "deleteRoom", "Room9", 1, 4);
                    }, "--lang", "en");

                Assert.Contains("RoomList/127.0.0.1/RoomName: Room9", output);
                Assert.Contains("RoomList/127.0.0.1/PeopleNow: 1", output);
                Assert.Contains("RoomList/127.0.0.1/PeopleAll: 4", output);
                Assert.Contains("? no active object RoomScp/CreateRoom/RoomList/127.0.0.1", output);
            }
        }

        // The room is full; then it opens, and its match starts with the same name and counts,
        // which the status alone must tell.
        [Fact]
        public void FullOrPlayingRoomIsNotJoined()
        {
            // The three announcements all use type id 10002 and differ only in status and counts.
            // First comes 2 of 2, then 1 of 2 with "ss", then 1 of 2 with "isGame". Two wait-reals
            // sit between the joins, so the second join sees the isGame state.
            int marker = 0;
            using (var session = new HostSession())
            {
                string output = session.Run(ToLobby +
                    "type RoomScp/CreateRoom/PlayerNameInput Bob\n" +
                    "wait-real 2\n" +
                    "click RoomScp/CreateRoom/RoomList/127.0.0.1/JoinBtn\n" +
                    "texts FlyMsg\n" +
                    "wait-real 2\n" +
                    "wait-real 2\n" +
                    "click RoomScp/CreateRoom/RoomList/127.0.0.1/JoinBtn\n" +
                    "texts FlyMsg\n" +
                    "find RoomScp/CreateRoom\n" +
                    "find RoomScp/ChoseRank\n",
                    line =>
                    {
                        if (!line.StartsWith("> wait-real")) return;
                        int k = marker++;
                        if (k == 0) Announce(10002, "ss", "Room9", 2, 2);
                        else if (k == 1) Announce(10002, "ss", "Room9", 1, 2);
                        else Announce(10002, "isGame", "Room9", 1, 2);
                    }, "--lang", "en");

                Assert.Contains("FlyMsg/MsgContent: The room is full", output);
                Assert.Contains("FlyMsg/MsgContent: This room is playing", output);
                // After both refused joins, the player is still on CreateRoom and ChoseRank was
                // never activated.
                Assert.Contains("found GameMgr/2DRoot/UICameraUI/UIRoot/NetSCPView/RoomScp/CreateRoom", output);
                Assert.Contains("? no active object RoomScp/ChoseRank", output);
            }
        }

        // A room as another phone announces it: length, type id, protobuf RoomItem, to the
        // game's port, here on loopback only.
        static void Announce(int typeId, string ipStr, string roomName, int people, int allPeople)
        {
            // The status string travels in IpStr, and MapNum is always 1.
            var room = new protocol.RoomItem { IpStr = ipStr, RoomName = roomName, MapNum = 1, PeopleNum = people, AllPeople = allPeople };
            var body = new Net.ByteBuffer();
            body.WriteInt(typeId);
            body.WriteBytes(PackCodec.Serialize(room));
            byte[] inner = body.ToBytes();
            var frame = new MemoryStream();
            var writer = new BinaryWriter(frame);
            // BinaryWriter writes the ushort prefix little-endian. The cast keeps only the low 16
            // bits, so the prefix matches only bodies shorter than 65536 bytes.
            writer.Write((ushort)inner.Length);
            writer.Write(inner);
            byte[] datagram = frame.ToArray();
            // The client binds an ephemeral loopback port (0), sends one datagram to port 6666 on
            // loopback, and is disposed right after the send.
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                udp.Send(datagram, datagram.Length, new IPEndPoint(IPAddress.Loopback, 6666));
        }
    }
}
