/*
 * Tests the animals board game in two ways. One test plays recollection 4/3 through GameHarness
 * from a save, reads the screen lines to take the field card that should lose or win, and checks
 * what the save records after each replay. The other tests build AnimalsSituation values from
 * fixed decks through Deal and Hands, then check dealing, scoring, the win rule, moves, the
 * computer's choices and leader skills.
 */
using System.Collections.Generic;
using System.Linq;
using Fensalix.BoardGame.Animals.Controller.Test;
using Fensalix.BoardGame.Animals.Model;
using UnityEngine;
using Xunit;
using static Fensalix.Recollection.Model.RecollectionProgressType;

namespace Fensalix.Tests;

public sealed class BoardGameTests
{
    /// <summary>
    /// The board-game recollection (4/3) plays the tutorial and the match; the player takes the field card it holds
    /// fewest of (to lose) or most of (to win), playing again until both results were seen. A win clears it.
    /// </summary>
    [Fact]
    public void BoardGameRecollectionPlaysTutorialAndMatchClearedByAWinFailedByALoss()
    {
        using var game = new GameHarness();
        UnityEngine.Random.InitState(3);
        // Starts from a save where 48000 and 40200 are completed and 40200 was the last
        // recollection, cleared.
        game.Continue(game.Cleared(48000, 40200));
        Play(game, false, out _);
        var results = new List<bool>();
        // The first game aims to lose. After each game, toWin stays true until a win has been
        // seen, then becomes false, and the loop ends once both results exist. For example, a loss
        // gives [false] and the next game aims to win; a win then gives [false, true] and stops
        // the loop.
        for (var toWin = false; !results.Contains(true) || !results.Contains(false); toWin = !results.Contains(true))
        {
            Assert.True(results.Count < 6, "no win or no loss in six games");
            while (game.Focused?.StartsWith("> 4/3") != true) { game.Press(KeyCode.DownArrow, 0.25f); }
            game.Press(KeyCode.Return);
            game.WaitFor("2020.04.03");
            // Each replay must show two result screens, which Play counts.
            Assert.Equal(2, Play(game, toWin, out var isWin));
            var saved = game.Saved();
            Assert.Equal(isWin, saved.PresentDayPlayData.IsPreviousRecollectionCleared);
            // 40300 counts as Completed once any game so far was won, this one included; otherwise
            // it is Played.
            Assert.Equal(results.Contains(true) || isWin ? Completed : Played, saved.RecollectionProgressCollection.GetProgress(40300));
            results.Add(isWin);
        }
    }

    /// <summary>Plays on until the select phone shows; returns the games played and whether the last was won.</summary>
    private static int Play(GameHarness game, bool toWin, out bool isWin)
    {
        var games = 0;
        isWin = false;
        // Steps in quarter seconds until the select screen shows. The variable t only counts these
        // steps against the 300 s limit, whose failure message is the screen.
        for (var t = 0f; !Engine.ScreenLines().Contains("思い出す日を選ぶ"); t += 0.25f)
        {
            Assert.True(t < 300f, game.Screen);
            var lines = Engine.ScreenLines();
            if (lines.Contains("場のカードを1枚取ってください。") && lines.Any(line => line.StartsWith("> ")))
            {
                var hand = lines.First(line => line.StartsWith("手札:")).Split(' ');
                // Field rows start with the focus marker or two spaces, which Substring(2) strips.
                // Each count is how many tokens of that card name the hand line holds.
                var counts = lines.Where(line => line.StartsWith("> ") || line.StartsWith("  ")).Select(row => hand.Count(card => card == row.Substring(2))).ToList();
                // Presses down as many times as the chosen row's index, which assumes focus starts
                // on the first row. For example, with counts [1, 0, 2, 0], aiming to win picks
                // index 2 (two presses) and aiming to lose picks the first minimum, index 1 (one
                // press).
                for (var i = counts.IndexOf(toWin ? counts.Max() : counts.Min()); i > 0; i--) { game.Press(KeyCode.DownArrow, 0.1f); }
                game.Press(KeyCode.Return, 0.25f);
            }
            else if (game.Screen.Contains("[Return] 決定") || game.Screen.Contains("[Tab] スマートフォン"))
            {
                // A screen showing " 対 " is a result. It adds one game and records whether the win
                // text shows, so isWin ends as the last game's result.
                if (game.Screen.Contains(" 対 ")) { (games, isWin) = (games + 1, game.Screen.Contains("あなたの勝ち")); }
                game.Press(KeyCode.Return, 0.25f);
            }
            else { game.Run(0.25f); }
        }
        return games;
    }

    /// <summary>The field dealt from a deck of the types given (top first).</summary>
    private static AnimalsSituation Deal(params int[] types)
    {
        var situation = new AnimalsSituation(types);
        situation.Refill();
        return situation;
    }

    /// <summary>Player 0 holds hand0 and player 1 hand1 (each taken from field slots 0..3); the field is dealt from rest.</summary>
    private static AnimalsSituation Hands(int[] hand0, int[] hand1, params int[] rest)
    {
        var situation = Deal(hand0.Concat(hand1).Concat(rest).ToArray());
        for (var player = 0; player < 2; player++)
        {
            // A move is (field slot, hand index), and (i, -1) takes the card in slot i. Calling
            // Refill after each player's four takes deals the next four cards, so player 1 gets
            // the second group. For example, Hands([0,0,1,2], [0,0,1,2], 0,1,2,3) gives both hands
            // 0,0,1,2 and leaves the field as 0,1,2,3.
            for (var i = 0; i < 4; i++) { situation.Play(player, (i, -1)); }
            situation.Refill();
        }
        return situation;
    }

    [Fact]
    public void DealShufflesFourCardsOfEachTypeAndFillsTheField()
    {
        UnityEngine.Random.InitState(1);
        var situation = new AnimalsSituation();
        var order = situation.Deck.Select(card => card.Master.Type).ToArray();
        // On an empty field, Refill returns all four slots it filled, which leaves 12 of the 16
        // cards in the deck.
        Assert.Equal(new[] { 0, 1, 2, 3 }, situation.Refill());
        Assert.Equal(12, situation.Deck.Count);
        Assert.All(situation.Field.Concat(situation.Deck).GroupBy(card => card.Master.Type), type => Assert.Equal(4, type.Count()));
        UnityEngine.Random.InitState(2);
        // A different seed must give a different order, which shows the deck is shuffled through
        // UnityEngine.Random.
        Assert.NotEqual(order, new AnimalsSituation().Deck.Select(card => card.Master.Type));
    }

    [Theory]
    [InlineData(new[] { 0, 0, 1, 2 }, -1, 6f)]
    [InlineData(new[] { 0, 0, 1, 2 }, 0, 10f)]
    public void ScoreIsCountSquaredByTypeTimesThePlayersMultiplier(int[] hand, int skillType, float score)
    {
        // Without a skill, types 0,0,1,2 count 2, 1 and 1, so the score is 4+1+1 = 6.
        var situation = Hands(hand, hand, 0, 1, 2, 3);
        if (skillType >= 0) { situation.LeaderSkill = new ScoreModifierLeaderSkillStub(skillType); }
        Assert.Equal(score, situation.PlayerScoreList[0].Score);
        // Player 1's score must equal player 0's score with no skill and no extra field cards, so
        // the skill touches only player 0 and field cards add nothing.
        Assert.Equal(Hands(hand, hand).PlayerScoreList[0].Score, situation.PlayerScoreList[1].Score);
        Assert.Equal(hand.Length, situation.GetStock(0).Sum(stock => stock.Count()));
    }

    [Theory]
    [InlineData(new[] { 0, 0, 1, 1 }, new[] { 0, 1, 2, 3 }, true)]
    [InlineData(new[] { 0, 0, 1, 1 }, new[] { 2, 2, 3, 3 }, false)]
    public void HigherScoreWins(int[] hand0, int[] hand1, bool isWin)
    {
        // 0,0,1,1 scores 4+4 = 8. It beats 0,1,2,3, which scores 4, but does not beat 2,2,3,3,
        // which also scores 8, so a tie is not a win.
        var scores = Hands(hand0, hand1, 0, 1, 2, 3).PlayerScoreList;
        Assert.Equal(isWin, scores[0].IsWin(scores[1]));
    }

    [Fact]
    public void TurnTakesWhileTheHandHasRoomThenChangesOrKeeps()
    {
        var situation = Deal(0, 1, 2, 3, 1, 1, 1, 2, 2, 3);
        // With room in the hand, the type 2 card in slot 2 goes to the hand, and the slot stays
        // null until Refill.
        situation.Play(0, (2, 0));
        Assert.Equal(new[] { 2 }, situation.GetHand(0).Select(card => card.Master.Type));
        Assert.Null(situation.Field[2]);
        Assert.Equal(new[] { 2 }, situation.Refill());
        Assert.Equal(new[] { 0, 1, 1, 3 }, situation.Field.Select(card => card.Master.Type));

        var full = Hands(new[] { 0, 0, 0, 0 }, new[] { 1, 1, 1, 1 }, 2, 3, 2, 3);
        // With a full hand the move swaps places: field slot 1 (type 3) and hand index 2 (type 0)
        // are exchanged.
        full.Play(0, (1, 2));
        Assert.Equal(new[] { 0, 0, 3, 0 }, full.GetHand(0).Select(card => card.Master.Type));
        Assert.Equal(new[] { 2, 0, 2, 3 }, full.Field.Select(card => card.Master.Type));
        // (-1, -1) passes. The hand keeps its four cards, and with no empty slot Refill fills
        // nothing.
        full.Play(0, (-1, -1));
        Assert.Equal(4, full.GetHand(0).Count);
        Assert.Empty(full.Refill());
    }

    [Fact]
    public void CustomerOfTypeOneTakesOrChangesTheFirstCard()
    {
        // Player 1's hand has room, so type one takes slot 0 without a hand index.
        Assert.Equal((0, -1), Deal(3, 2, 1, 0, 0).ChooseMove(1, 1));
        // With player 1's hand full (0,0,0,1), type one instead exchanges field slot 0 with hand
        // index 0.
        Assert.Equal((0, 0), Hands(new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 1 }, 1, 2, 3, 0).ChooseMove(1, 1));
    }

    [Fact]
    public void CustomerOfTypeTwoCollectsItsMostHeldType()
    {
        var situation = Deal(1, 1, 3, 0, 2, 0, 1, 1);
        situation.Play(1, (0, -1));
        situation.Play(1, (1, -1));
        situation.Play(1, (3, -1));
        situation.Refill();
        // holds 1, 1, 0; the field is 2, 0, 3, 1
        Assert.Equal((3, -1), situation.ChooseMove(1, 2));
        // The hand 0,0,1,2 is full, so it takes type 0, its most-held type, from slot 0 and gives
        // up hand index 2, which is a type 1.
        Assert.Equal((0, 2), Hands(new[] { 0, 0, 0, 0 }, new[] { 0, 0, 1, 2 }, 0, 3, 3, 3).ChooseMove(1, 2));
        // No field card has its type 1, so it passes.
        Assert.Equal((-1, -1), Hands(new[] { 0, 0, 0, 0 }, new[] { 1, 1, 1, 1 }, 0, 2, 3, 0).ChooseMove(1, 2));
    }

    [Fact]
    public void ExtraTurnSkillGivesThePlayerOneMoreTurn()
    {
        var situation = Deal(0, 1, 2, 3);
        // Both players get four turns, and the skill adds one for player 0 only.
        Assert.Equal((4, 4), (situation.GetTurnCount(0), situation.GetTurnCount(1)));
        situation.LeaderSkill = new ExtraTurnLeaderSkill();
        Assert.Equal((5, 4), (situation.GetTurnCount(0), situation.GetTurnCount(1)));
    }
}
