/*
 * Tests drive the board only through Board.Update and a simulated pointer. Put sets up a position
 * by writing owned cards straight onto cells, Play drags a card from a player hand slot onto a
 * cell over two updates, and the assertions then read cell owners. Cells are indexed [column, row]
 * on a five-by-five grid, each card gets a fresh id from a static counter, and every deck holds 13
 * cards of ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using QuintessentialLib;
using Xunit;

namespace Quintessential.Tests
{
    /// <summary>
    /// The board's rules, played through Board.Update as the match plays them: the player drags
    /// a card from the hand onto a cell, and the computer answers after a second.
    /// </summary>
    public class BoardTests
    {
        private Board _board;
        /// <summary>
        /// One frame of 1/60 s with zero total time, too short for the computer's one-second wait,
        /// so a single player move can be checked before any answer.
        /// </summary>
        private readonly GameTime _frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));
        /// <summary>
        /// Static, so ids keep rising across every test in the class and no two cards share one.
        /// </summary>
        private static int _id;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts on its own reset board
        /// with the pointer parked at (0, 0).
        /// </summary>
        public BoardTests()
        {
            NewBoard();
            Input.Hover(0, 0);
        }

        private void NewBoard()
        {
            _board = new Board(null, null);
            _board.Reset(NewDeck(), NewDeck());
        }

        private static Card NewCard(int top, int right, int bottom, int left)
        {
            // Edges go in the order top, right, bottom, left, the order the capture tests below
            // read them in.
            return new Card(++_id, new[] { top, right, bottom, left }, "card", "Card " + _id);
        }

        private static Deck NewDeck()
        {
            return new Deck(Enumerable.Range(0, 13).Select(i => NewCard(1, 1, 1, 1)).ToList());
        }

        /// <summary>
        /// Writes card and owner straight onto the cell, bypassing the play rules, so setting up a
        /// position never triggers captures.
        /// </summary>
        private void Put(int column, int row, Card card, Owner owner)
        {
            _board.Cells[column, row].Card = card;
            _board.Cells[column, row].Owner = owner;
        }

        /// <summary>
        /// Drags the card in the player's hand slot onto the cell at column, row.
        /// </summary>
        private void Play(Card card, int column, int row, int slot = 0)
        {
            _board.PlayerHand.Cards[slot] = card;
            // Press on the hand slot in the player's right-hand column, then release over the
            // target cell, each followed by its own update; for column 2, row 2 the release lands
            // at (962, 530), and slot 4 is pressed at y 950.
            Input.Press(1787, 110 + 210 * slot);
            _board.Update(_frame);
            Input.Release(350 + 250 * column + 112, 20 + 210 * row + 90);
            _board.Update(_frame);
            Input.Hover(0, 0);
        }

        private Owner OwnerAt(int column, int row) => _board.Cells[column, row].Owner;

        [Fact]
        public void PlainCaptureTakesEachNeighbourWithALowerFacingEdgeOnly()
        {
            Put(2, 1, NewCard(5, 5, 1, 5), Owner.AI);   // top, facing edge 1
            Put(3, 2, NewCard(5, 5, 5, 2), Owner.AI);   // right, facing edge 2
            Put(2, 3, NewCard(9, 5, 5, 5), Owner.AI);   // bottom, a tie
            Put(1, 2, NewCard(5, 10, 5, 5), Owner.AI);  // left, higher
            Put(2, 0, NewCard(5, 5, 1, 5), Owner.AI);   // not a neighbour

            // The 9s beat the facing 1 above and 2 on the right, tie the 9 below and lose to the
            // 10 on the left.
            Play(NewCard(9, 9, 9, 9), 2, 2);

            Assert.Equal(Owner.Player, OwnerAt(2, 2));
            Assert.Equal(Owner.Player, OwnerAt(2, 1));
            Assert.Equal(Owner.Player, OwnerAt(3, 2));
            Assert.Equal(Owner.AI, OwnerAt(2, 3));
            Assert.Equal(Owner.AI, OwnerAt(1, 2));
            // Plain flips do not chain.
            Assert.Equal(Owner.AI, OwnerAt(2, 0));
        }

        [Fact]
        public void DraggingFromAnEmptyHandSlotPlacesNothing()
        {
            Put(2, 1, NewCard(5, 5, 1, 5), Owner.AI);

            Play(null, 2, 2, 4);

            Assert.Equal(Owner.None, OwnerAt(2, 2));
            // A real card dragged afterward is still accepted and takes the top neighbour's facing
            // 1.
            Play(NewCard(9, 9, 9, 9), 2, 2);
            Assert.Equal(Owner.Player, OwnerAt(2, 1));
        }

        [Fact]
        public void SameCapturesEqualFacingEdgesBelowAndOnTheRight()
        {
            // The right neighbour's other edge is the one a turned-round comparison would read.
            Put(2, 3, NewCard(6, 1, 1, 1), Owner.AI);
            Put(3, 2, NewCard(1, 2, 1, 7), Owner.AI);

            // Its bottom 6 meets the lower card's top 6 and its right 7 meets the right card's
            // left 7, two equal pairs that capture both.
            Play(NewCard(1, 7, 6, 3), 2, 2);

            Assert.Equal(Owner.Player, OwnerAt(2, 3));
            Assert.Equal(Owner.Player, OwnerAt(3, 2));
        }

        [Fact]
        public void SameCapturesTopLeftAndBottomAndChainsFromTheCapturedCards()
        {
            Put(2, 1, NewCard(9, 1, 4, 1), Owner.AI);   // top, bottom edge 4
            Put(1, 2, NewCard(1, 6, 1, 2), Owner.AI);   // left, right edge 6
            Put(2, 3, NewCard(5, 1, 4, 1), Owner.AI);   // bottom, top edge 5
            Put(2, 0, NewCard(1, 1, 2, 1), Owner.AI);   // above the top one, beaten by its 9
            // Already the player's; its left 9 faces the played card's right 1.
            Put(3, 2, NewCard(1, 1, 1, 9), Owner.Player);

            // Top 4 matches 4, left 6 matches 6 and bottom 5 matches 5; the captured top card then
            // beats the card above it, 9 against 2.
            Play(NewCard(4, 1, 5, 6), 2, 2);

            Assert.Equal(Owner.Player, OwnerAt(2, 1));
            Assert.Equal(Owner.Player, OwnerAt(1, 2));
            Assert.Equal(Owner.Player, OwnerAt(2, 3));
            Assert.Equal(Owner.Player, OwnerAt(2, 0));
        }

        [Fact]
        public void PlusCapturesPairsWithEqualSums()
        {
            // Top: 6 + 2 = 8 and left: 5 + 3 = 8; neither edge is lower, nor equal.
            Put(2, 1, NewCard(1, 1, 6, 1), Owner.AI);
            Put(1, 2, NewCard(1, 5, 1, 9), Owner.AI);
            Play(NewCard(2, 1, 1, 3), 2, 2);
            Assert.Equal(Owner.Player, OwnerAt(2, 1));
            Assert.Equal(Owner.Player, OwnerAt(1, 2));

            // Bottom: 6 + 2 = 8 and left: 5 + 3 = 8.
            NewBoard();
            Put(1, 3, NewCard(1, 5, 1, 9), Owner.AI);
            Put(2, 4, NewCard(6, 1, 1, 1), Owner.AI);
            Play(NewCard(1, 1, 2, 3), 2, 3);
            Assert.Equal(Owner.Player, OwnerAt(1, 3));
            Assert.Equal(Owner.Player, OwnerAt(2, 4));

            // Left: 5 + 3 = 8 and right: 6 + 2 = 8.
            NewBoard();
            Put(1, 2, NewCard(1, 5, 1, 9), Owner.AI);
            Put(3, 2, NewCard(1, 1, 1, 6), Owner.AI);
            Play(NewCard(1, 2, 1, 3), 2, 2);
            Assert.Equal(Owner.Player, OwnerAt(1, 2));
            Assert.Equal(Owner.Player, OwnerAt(3, 2));
        }

        [Fact]
        public void ComputerPlaysItsBestScoredCardAfterASecond()
        {
            var weak = NewCard(1, 1, 1, 1);
            var strong = NewCard(9, 9, 9, 9);
            // The computer's hand is all ones except slot 3, so its best move must use the strong
            // card.
            for (int i = 0; i < 5; i++)
                _board.AIHand.Cards[i] = i == 3 ? strong : NewCard(1, 1, 1, 1);

            Play(weak, 0, 0);
            Assert.Equal(Owner.Player, OwnerAt(0, 0));
            // A single 1/60 s update is not enough for the computer to move, so only the player's
            // corner is owned.
            _board.Update(_frame);
            Assert.Equal(1, _board.Cells.Cast<Cell>().Count(c => c.Owner != Owner.None));
            // Beside the corner the strong card scores 2 for the edge and 4 for beating the weak
            // card, which a card of ones cannot beat; an empty corner scores 4.
            Assert.Equal(6, _board.CalcWorth(strong, 1, 0));
            Assert.Equal(2, _board.CalcWorth(weak, 1, 0));
            Assert.Equal(4, _board.CalcWorth(weak, 4, 4));

            // Frames of 1.1 s each pass the one-second wait; the test runs two updates before
            // checking.
            var second = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1.1));
            _board.Update(second);
            _board.Update(second);

            // The strong card's 9 beats the corner card's facing 1, so the corner changes hands.
            Assert.Equal(Owner.AI, OwnerAt(0, 0));
            var played = _board.Cells.Cast<Cell>().Single(c => c.Owner == Owner.AI && c.Card != weak);
            Assert.Same(strong, played.Card);
            // Only the two cells beside the corner face it.
            Assert.Contains(played, new[] { _board.Cells[1, 0], _board.Cells[0, 1] });
        }

        [Fact]
        public void FullBoardGoesToTheSideOwningMoreCellsWithOneCardInHandCountingOne()
        {
            // Both hands are emptied so that at first only board cells count.
            for (int i = 0; i < 5; i++)
                _board.PlayerHand.Cards[i] = _board.AIHand.Cards[i] = null;
            // Cell i sits at column i % 5, row i / 5; the first 13 go to the player and the other
            // 12 to the computer.
            for (int i = 0; i < 25; i++)
                Put(i % 5, i / 5, NewCard(1, 1, 1, 1), i < 13 ? Owner.Player : Owner.AI);

            _board.Update(_frame);
            Assert.True(_board.GameOver);
            Assert.Equal(Winner.Player, _board.Winner);

            // One card in the computer's hand makes it 13 to 13, a draw.
            _board.AIHand.Cards[2] = NewCard(1, 1, 1, 1);
            _board.Update(_frame);
            Assert.Equal(Winner.Draw, _board.Winner);

            // Moving one cell over makes it 12 to 14 with the hand card.
            _board.Cells[0, 0].Owner = Owner.AI;
            _board.Update(_frame);
            Assert.Equal(Winner.AI, _board.Winner);

            // An empty cell means the board is not full, so the match is not over.
            _board.Cells[0, 0].Owner = Owner.None;
            _board.Update(_frame);
            Assert.False(_board.GameOver);
        }
    }
}
