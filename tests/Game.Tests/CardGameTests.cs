/*
 * Plays the card game end to end through scripted UI commands against an in-process Online server,
 * then compares what the table shows with the server's GameServer.Room. Step, Join and Draw each
 * take Online.Mark() before running commands, so only log lines written afterwards can end their
 * waits. Open must come first: it starts the server and reaches the lobby, and Join then enters a
 * room. Draw and Play assume a live room. Room reads the newest session, and a null room is how
 * the tests know that no game is running. Most tests seed server.random so the server's draws
 * repeat from run to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The card game from the main city's lobby to its result, against the server stand-in.</summary>
    public class CardGameTests
    {
        /// <summary>
        /// Looked up again on each access rather than cached.
        /// </summary>
        static BoomCardGameMgr Game => Scenes.Script<BoomCardGameMgr>();

        /// <summary>
        /// Inactive slots are empty, so the ids come out in slot order with no gaps and compare
        /// directly with the server's hands[0], which is the local player's seat.
        /// </summary>
        static List<int> Hand() => Game.selfcard.Where(c => c.gameObject.activeSelf).Select(c => c._cardid).ToList();

        /// <summary>
        /// Quitting sets the room to null (see the first test), so callers treat null as no game in
        /// progress.
        /// </summary>
        static GameServer.Room Room(Online online) => online.server.sessions.Last().room;

        /// <summary>Runs the commands, then waits for the turn notice that starts so, or the game's end.</summary>
        static bool Step(string turn, params string[] commands)
        {
            // Taking the mark before the commands stops a turn notice from an earlier turn from
            // satisfying the wait.
            int mark = Online.Mark();
            Scenes.Run(commands);
            Online.Until(() => Online.Logged(mark, "RtNotifyGameTurn " + turn) || Online.Logged(mark, "RtGameOver"));
            // True only for game over. Callers use it to skip answering a turn that never came.
            return Online.Logged(mark, "RtGameOver");
        }

        /// <summary>From the main city: the card game, a tier, join, and the hand changed at the start.</summary>
        static void Join(Online online, string tier = "btn_hard2")
        {
            // btn_room1 opens the card game, the tier button picks the stake and joinroom_btn
            // joins.
            Scenes.Run("click MainCityGamePlayerManager btns btn_room1", "click MainCityGamePlayerManager btns " + tier, "click BoomCardWaitMgr btns joinroom_btn");
            // The Change panel is the hand change offered at the start, so the hand is not final
            // yet.
            Online.Until(() => Game.gameObject.activeSelf && Game.Change.activeSelf);
            // Confirming the change gives the local player (seat 0) its first Draw turn.
            Step("Draw 0", "click BoomCardGameMgr btns change_btn");
            Assert.Equal(Room(online).hands[0], Hand());
        }

        /// <summary>Draws; a bomb is defused and put back at the top. Returns whether the game is over.</summary>
        static bool Draw()
        {
            int mark = Online.Mark();
            Scenes.Run("click BoomCardGameMgr btns draw_btn");
            // There are three outcomes: a plain card returns to Draw, a bomb opens a PullDown
            // turn, or the game ends.
            Online.Until(() => Online.Logged(mark, "RtNotifyGameTurn Draw 0") || Online.Logged(mark, "RtNotifyGameTurn PullDown 0") || Online.Logged(mark, "RtGameOver"));
            // With no bomb drawn, the only thing left to report is whether the game ended.
            if (!Online.Logged(mark, "RtNotifyGameTurn PullDown 0")) return Online.Logged(mark, "RtGameOver");
            // Another card played on the bomb is refused and stays in the hand.
            List<int> hand = Hand();
            // A separate mark isolates the RtPlayCard reply to this attempt. If every card is
            // 10002, slot is -1 and no card is tried, but the hand is still checked below.
            int slot = hand.FindIndex(c => c != 10002), refused = Online.Mark();
            if (slot >= 0)
            {
                Scenes.Run("tap card_" + slot, "click BoomCardGameMgr btns play_btn");
                Online.Until(() => Online.Logged(refused, "RtPlayCard"));
            }
            // An unchanged hand shows that the server refused the play.
            Assert.Equal(hand, Hand());
            // pulldown_btn moves to the Thinkback turn. pull_btn_0 then puts the card back at
            // position 0, the top.
            Step("Thinkback 0", "click BoomPlaneMgr btns pulldown_btn");
            return Step("Draw 0", "click BoomPlaneMgr PullDownBtns pull_btn_0");
        }

        static void Open(Online online)
        {
            // The server must be running before the loading screen's MainCity button is pressed.
            online.Start();
            Scenes.Run("click LoadingManager btns MainCity", "click MainCityManager btns play_btn");
        }

        [Fact]
        public void TheLobbyPricesTheTierAndTheTableOpensWhenTheGameStarts()
        {
            using Online online = new Online();
            Open(online);
            // Picking btn_hard3 only sets the price. The table stays hidden until joinroom_btn is
            // pressed.
            Scenes.Run("click MainCityGamePlayerManager btns btn_room1", "click MainCityGamePlayerManager btns btn_hard3");
            Assert.Equal("匹配消耗96银币", Scenes.Script<BoomCardWaitMgr>().price.text);
            Assert.False(Game.gameObject.activeSelf);
            Scenes.Run("click BoomCardWaitMgr btns joinroom_btn");
            // Mark 0 searches the whole log.
            Online.Until(() => Game.gameObject.activeSelf && Online.Logged(0, "RtNotifyGameStartInfo"));
            Assert.False(Scenes.Script<BoomCardWaitMgr>().gameObject.activeSelf);
            Assert.Equal(SanGuoManager.instance.dataMgr.sgDataRole.nickname, Game.PlayerHeads[0].Name.text);
            // The third tier button gives room type 2, so types count from 0.
            Assert.Equal(2, Room(online).type);
            Assert.Equal(Room(online).hands[0], Hand());

            // Quitting returns to tier selection and clears the server's room.
            Scenes.Run("click BoomCardGameMgr btns quit_btn");
            Online.Until(() => Scenes.Script<MainCityGamePlayerManager>().SelectPlane.activeSelf);
            Assert.Null(Room(online));
        }

        [Fact]
        public void ATurnDrawsAndPlaysACardOfEachTypeAgainstTheRoom()
        {
            using Online online = new Online();
            Open(online);
            online.server.random = new System.Random(7);
            // Card ids that must each be played at least once before the loop ends.
            List<int> left = new List<int> { 10003, 10004, 10005, 10006, 10007, 10008, 10009, 10010, 10011, 10012 };
            // The loop also runs until a Thinkback turn is logged, which means a bomb has been
            // drawn and put back at least once.
            for (int n = 0; left.Count > 0 || !Online.Logged(0, "RtNotifyGameTurn Thinkback 0"); n++)
            {
                // Caps the loop so a game that never reaches every card fails instead of hanging.
                Assert.True(n < 300);
                // No room means no game yet or the last one ended. After the first pass, the
                // result screen's again_btn returns to the lobby before joining.
                if (Room(online) == null)
                {
                    if (n > 0) Scenes.Run("click BoomCardResultMgr btns again_btn");
                    Join(online);
                }
                GameServer.Room room = Room(online);
                // This finds the first active slot holding a card still to be played. If there is
                // none, the player draws instead.
                int slot = Array.FindIndex(Game.selfcard, c => c.gameObject.activeSelf && left.Contains(c._cardid));
                if (slot < 0) Draw();
                else Play(room, slot, left);
                // Skipped when the action ended the game and the room was cleared.
                if (Room(online) != null) Assert.Equal(room.hands[0], Hand());
            }
            foreach (string reply in new[] { "RtPlayAskForCard", "RtPlayCardTarget", "RtPlayGiveCard", "RtPlayExchangeCard", "RtNotifyPlayXrayCard", "RtNotifyPlayRredictCard" })
                Assert.Contains(reply, Debug.logs);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void ACardDroppedOnTheTableIsPlayedThoughAnotherWasTapped()
        {
            using Online online = new Online();
            Open(online);
            online.server.random = new System.Random(7);
            Join(online);
            // The slot must hold a card that differs from slot 0's card, so the id the server
            // receives shows which of the two was played.
            int slot = Array.FindIndex(Game.selfcard, c => c.gameObject.activeSelf && c._cardid != 10002 && c._cardid != Game.selfcard[0]._cardid);
            int card = Game.selfcard[slot]._cardid, mark = Online.Mark();
            Scenes.Run("tap card_0");
            Vector3 at = Game.selfcard[slot].transform.localPosition;
            // The drag offset (90 - x, -y) takes the card from its local position to (90, 0). For
            // example, a card at (-200, -150) is dragged by 290 and 150.
            Scenes.Run("drag card_" + slot + " " + (90 - at.x) + " " + -at.y);
            Online.Until(() => Online.Logged(mark, "RtPlayCard"));
            // The dragged card is played even though slot 0 was the one tapped.
            Assert.Equal(card, Room(online).card);
        }

        /// <summary>Plays the card in that slot and answers the turn it opens, checking what the server sent back.</summary>
        static void Play(GameServer.Room room, int slot, List<int> left)
        {
            int card = Game.selfcard[slot]._cardid, mark = Online.Mark();
            int type = SanGuoManager.instance.gamedata.getCardInfo(card).type;
            // The first of seats 1 to 3 still in the game becomes the target for cards that need
            // one.
            int seat = Enumerable.Range(1, 3).First(k => !room.finish[k]);
            // The card is removed before playing, so the caller's loop counts it even if the game
            // ends.
            left.Remove(card);
            // The notice carries the PlayCardType enum name of the card's type for seat 0.
            bool over = Step((BoomCardGameMgr.PlayCardType)type + " 0", "tap card_" + slot, "click BoomCardGameMgr btns play_btn");
            // The tip gives the 1-based position of card 10001 in the server's deck.
            if (card == 10003) Assert.Equal("第" + (room.deck.IndexOf(10001) + 1) + "张是惊喜", Scenes.Script<RredictPlaneMgr>().Tip.text);
            if (card == 10004) Assert.Equal(room.hands[seat], Scenes.Script<XrayPlaneMgr>().OutCards.Where(c => c.gameObject.activeSelf).Select(c => c._cardid));
            if (type == 0 && !over)
            {
                // Pressed again with no card chosen, the play button plays nothing.
                int again = Online.Mark();
                Scenes.Run("click BoomCardGameMgr btns play_btn");
                Draw();
                // The lock guards Debug.logs while it is read. Only the lines between the extra
                // press and the next draw are checked.
                lock (Debug.logs) Assert.DoesNotContain("RtPlayCard", Debug.logs.Skip(again).TakeWhile(l => l != "RtDrawCard"));
            }
            // Types 2 and 6 wait for a target seat's head. Type 5 waits for the player's own head
            // and type 3 waits for a card. Types 7 and 8 need no answer before the next Draw turn.
            if (type == 2 || type == 6) Step("Draw 0", "tap PlayerHeads_" + seat);
            if (type == 5) Step("Draw 0", "tap PlayerHeads_0");
            if (type == 3) Step("Draw 0", "tap card_0");
            if (type == 7 || type == 8) Online.Until(() => Online.Logged(mark, "RtNotifyGameTurn Draw 0"));
        }

        [Fact]
        public void AGameEndsWithRankAndSilverAndTheResultSharesPlaysAgainAndQuits()
        {
            using Online online = new Online();
            Open(online);
            online.server.random = new System.Random(3);
            Join(online);
            // The account is keyed by the device id, which is how its silver is read before and
            // after the game.
            GameServer.Account account = online.server.accounts[SanGuoManager.instance.GetDeviceId()];
            GameServer.Room room = Room(online);
            int silver = account.silver;
            Assert.Equal("剩" + room.deck.Count + "张", Game.RemainCard.Name.text);
            // Draws until the game ends. The cap of 60 turns a stuck game into a failure.
            for (int n = 0; !Draw(); n++) Assert.True(n < 60);
            BoomCardResultMgr result = Scenes.Script<BoomCardResultMgr>();
            // If seat 0 finished, the rank is bignum indexed by the number of unfinished seats;
            // otherwise bignum[0] is used. For example, finish {true, true, false, false} gives
            // index 2.
            Assert.Equal("第" + GameConfig.bignum[room.finish[0] ? room.finish.Count(f => !f) : 0] + "名", result.RankTitle.text);
            Assert.Equal(account.silver - silver + "", result.SilverText.text);

            // Sharing twice with 120 frames in between should open the share activity twice.
            Scenes.Run("click BoomCardResultMgr btns share_btn", "frames 120", "click BoomCardResultMgr btns share_btn", "frames 120");
            Assert.Equal(2, AndroidJavaObject.calls.Count(c => c == "com.unity3d.player.UnityPlayer.currentActivity.startActivity(UnityEngine.AndroidJavaObject)"));
            Assert.False(result.CanvasShareObj.activeSelf);
            Scenes.Run("click BoomCardResultMgr btns again_btn");
            Assert.False(result.gameObject.activeSelf);
            // A second game at another tier shows that again_btn left the lobby usable.
            Join(online, "btn_hard1");
            for (int n = 0; !Draw(); n++) Assert.True(n < 60);
            Scenes.Run("click BoomCardResultMgr btns quit_btn");
            // Quitting from the result screen leaves the card game, so the tier list is not shown.
            Assert.False(Scenes.Script<MainCityGamePlayerManager>().gameObject.activeSelf);
        }
    }
}
