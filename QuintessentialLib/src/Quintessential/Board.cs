/*
 * Runs a two-sided card-placement game on a 5 by 5 grid: the human player drags cards from a hand
 * onto empty cells, and the AI replies after a one-second pause. Update is the per-frame driver.
 * It rescores the board, tracks the drag and places the player's card on mouse release, then lets
 * AITurn move once _turn has flipped and the timer passes one second. Each placement, from either
 * side, goes through CalcCapture, which flips neighboring opponent cells by matching sides, equal
 * side sums or a higher facing side, and recurses into cells it flips. Reset(Deck, Deck) must run
 * before play because placements take refills from the stored decks, and LoadContent must run
 * before Draw, which looks up a texture for each cell owner.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Ixvelia;
using QuintessentialLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quintessential
{
    public class Board
    {
        /// <summary>
        /// Indexed [x, y], with x the column and y the row, each from 0 to 4, so y - 1 is the cell
        /// drawn above. From how CalcCapture pairs them, card Values are read as sides: 0 top, 1
        /// right, 2 bottom, 3 left.
        /// </summary>
        public Cell[,] Cells { get; private set; }
        /// <summary>
        /// Holds one texture per Owner and is filled by LoadContent; Draw indexes it by each cell's
        /// owner.
        /// </summary>
        public Dictionary<Owner, Texture2D> Textures { get; private set; }
        public SpriteFont SpriteFont { get; private set; }
        public Hand PlayerHand { get; private set; }
        public Hand AIHand { get; private set; }
        /// <summary>
        /// Stays null until Reset(Deck, Deck). Player placements read its count and take refills
        /// from it.
        /// </summary>
        public Deck PlayerDeck { get; private set; }
        public Deck AIDeck { get; private set; }
        /// <summary>
        /// Where the dragged card is drawn: top-left at the mouse, 225 by 200. It is refreshed only
        /// while the mouse is held, so after release it keeps its last value.
        /// </summary>
        private Rectangle _destination;
        public bool GameOver { get; private set; }
        /// <summary>
        /// Recomputed on every Update, even mid-game; it only settles the match once GameOver is
        /// true.
        /// </summary>
        public Winner Winner { get; private set; }
        /// <summary>
        /// False while the player may place a card. A placement sets it true so the AI moves next,
        /// and the AI's move sets it back.
        /// </summary>
        private bool _turn;
        /// <summary>
        /// Seconds since the last move. Update adds frame time at its end, and the AI only acts
        /// once this exceeds 1.
        /// </summary>
        private double _timer;

        /// <summary>
        /// The player's background texture, reused behind the card being dragged.
        /// </summary>
        private readonly Texture2D _front;
        /// <summary>
        /// Reset() only needs Cells, so it can run before Textures and the hands exist. The decks
        /// stay null until Reset(Deck, Deck).
        /// </summary>
        public Board(Texture2D playerBackground, Texture2D computerBackground)
        {
            Cells = new Cell[5, 5];
            Reset();
            Textures = new Dictionary<Owner, Texture2D>();
            _front = playerBackground;
            PlayerHand = new(Owner.Player, playerBackground);
            AIHand = new(Owner.AI, computerBackground);
        }
        /// <summary>
        /// Copies cards into the hand by index. Slots past cards.Length keep what they held, and
        /// the hand needs a slot for every element of cards.
        /// </summary>
        public void FillPlayerHand(Card[] cards)
        {
            for (int c = 0; c < cards.Length; c++)
            {
                PlayerHand.Cards[c] = cards[c];
            }
        }
        /// <summary>
        /// The same index-by-index copy as FillPlayerHand, for the AI's hand.
        /// </summary>
        public void FillAIHand(Card[] cards)
        {
            for (int c = 0; c < cards.Length; c++)
            {
                AIHand.Cards[c] = cards[c];
            }
        }
        /// <summary>
        /// Builds fresh cells with no card and no owner, spaced 250 apart in x and 210 in y. For
        /// example, Cells[2, 1] gets the rectangle at (850, 230), sized 225 by 180.
        /// </summary>
        public void Reset()
        {
            for (int c = 0; c < 5; c++)
            {
                for (int e = 0; e < 5; e++)
                {
                    Cells[c, e] = new(null, Owner.None, new(350 + 250 * c, 20 + 210 * e, 225, 180));

                }
            }
        }
        /// <summary>
        /// Dictionary.Add throws on a key already present, so this can run only once per Board.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            Textures.Add(Owner.None, content.Load<Texture2D>("Cells/None"));
            Textures.Add(Owner.AI, content.Load<Texture2D>("Cells/AI"));
            Textures.Add(Owner.Player, content.Load<Texture2D>("Cells/Player"));
            SpriteFont = content.Load<SpriteFont>("Fonts/gamefont");
        }
        /// <summary>
        /// Clears the owner and card of the existing cells, keeping their rectangles, then shuffles
        /// both decks and keeps them for later refills.
        /// </summary>
        public void Reset(Deck player, Deck ai)
        {
            foreach (Cell cell in Cells)
            {
                cell.Owner = Owner.None;
                cell.Card = null;
            }
            player.Shuffle();
            ai.Shuffle();
            PlayerDeck = player;
            AIDeck = ai;
            // Deals five cards from each deck, one per hand slot, with no count check, unlike the
            // refills in Update and AITurn.
            for (int c = 0; c < 5; c++)
            {
                PlayerHand.Cards[c] = PlayerDeck.Cards.Dequeue();
                AIHand.Cards[c] = AIDeck.Cards.Dequeue();
            }
        }
        /// <summary>
        /// Per-frame order: score the board, track the drag, handle a release, then let the AI
        /// move. A successful placement returns early, so that frame skips the hand updates and the
        /// timer addition.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // GameOver starts true and any empty cell clears it, so the game is over exactly when
            // no cell has Owner.None.
            GameOver = true;
            Winner = Winner.Draw;
            int player = 0;
            int ai = 0;
            for (int y = 0; y < 5; y++)
            {
                for (int x = 0; x < 5; x++)
                {
                    // Any owner other than None or Player counts for the AI.
                    if (Cells[x, y].Owner == Owner.None)
                    {
                        GameOver = false;
                    }
                    else if (Cells[x, y].Owner == Owner.Player)
                    {
                        player++;
                    }
                    else
                    {
                        ai++;
                    }
                }
            }
            // On a full board, a side with exactly one card left in hand gets one extra point.
            // Example: 13 player cells, 12 AI cells and one card left in the AI hand give 13 to
            // 13, which stays a Draw.
            if (GameOver)
            {
                if (PlayerHand.Cards.Count((x) => x != null) == 1)
                {
                    player++;
                }
            }
            if (GameOver)
            {
                if (AIHand.Cards.Count((x) => x != null) == 1)
                {
                    ai++;
                }
            }
            // A tie leaves the Draw set at the top.
            if (player > ai) Winner = Winner.Player;
            else if (ai > player) Winner = Winner.AI;
            if (PlayerHand.IsMouseDown && PlayerHand.SelectedIndex >= 0 && !_turn)
            {
                // The rectangle's top-left is the mouse point, so the card hangs below and to the
                // right of the cursor.
                _destination = new(Xin.MouseAsPoint, new Point(225, 200));
            }
            // A release places the selected card only on an empty cell under the mouse, and only
            // when the selected slot holds a card. Releasing elsewhere changes nothing, and the
            // selection stays.
            if (Xin.CheckMouseReleased(MouseButton.Left) && !_turn && PlayerHand.SelectedIndex >= 0 && PlayerHand.Cards[PlayerHand.SelectedIndex] != null)
            {
                // Scans row by row for an empty cell whose rectangle holds the mouse. Owned cells
                // are skipped, so a release over a taken cell places nothing.
                for (int y = 0; y < 5; y++)
                {
                    for (int x = 0; x < 5; x++)
                    {
                        Cell cell = Cells[x, y];
                        if (cell.Owner == Owner.None)
                        {
                            // The hit test uses Position passed through Scale(Settings.Scale), not
                            // the raw rectangle set in Reset.
                            if (cell.Position.Scale(Settings.Scale).Contains(Xin.MouseAsPoint))
                            {
                                cell.Owner = Owner.Player;
                                cell.Card = PlayerHand.Cards[PlayerHand.SelectedIndex];
                                // Refills the used slot from the deck, or leaves it null once the
                                // deck is empty; the one-card bonus above counts these non-null
                                // slots.
                                if (PlayerDeck.Cards.Count > 0)
                                {
                                    PlayerHand.Cards[PlayerHand.SelectedIndex] = PlayerDeck.Cards.Dequeue();
                                }
                                else
                                {
                                    PlayerHand.Cards[PlayerHand.SelectedIndex] = null;
                                }
                                // Captures are resolved before the turn flips. The arguments go
                                // row first.
                                CalcCapture(y, x, cell, Owner.Player);
                                // Hands the turn to the AI and restarts its one-second delay.
                                _turn = !_turn;
                                _timer = 0;
                                return;
                            }
                        }
                    }
                }
            }
            // The GameOver test keeps AITurn from running with no empty cell. Each AI move flips
            // _turn back and restarts the timer.
            if(_turn && _timer > 1 && !GameOver)
            {
                AITurn();
                _turn = !_turn;
                _timer = 0;
            }
            // Runs after the move checks, so any change these calls make to the selection is seen
            // on the next Update.
            AIHand.Update(gameTime);
            PlayerHand.Update(gameTime);
            // Accumulated last, so the AI acts on the first frame after more than one second of
            // these additions since the player's move.
            _timer += gameTime.ElapsedGameTime.TotalSeconds;
        }
        /// <summary>
        /// Resolves captures around cell c at column x, row y, for owner, in three groups: matching
        /// touching sides, equal sums of touching sides, and a higher facing side. Only neighbors
        /// held by the other side qualify. Matching and sum captures recurse into each flipped cell
        /// using that cell's own card, so chains spread. Each recursion follows a flip from another
        /// owner to owner, so at most 25 flips can happen and the recursion ends.
        /// </summary>
        private void CalcCapture(int y, int x, Cell c, Owner owner)
        {
            // Matching-side group. All four neighbors are tried first, then the four
            // three-neighbor sets, then the six pairs; each listed neighbor's facing side must
            // equal c's side. A flipped neighbor now belongs to owner, so later blocks no longer
            // match it. Each bounds check sits before its index and && short-circuits, so edge
            // cells never read outside the grid.
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Card.Values[2] == c.Card.Values[0] && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Card.Values[0] == c.Card.Values[2] && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Card.Values[1] == c.Card.Values[3] && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Card.Values[3] == c.Card.Values[1] && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None)
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x, y + 1].Owner = owner;
                Cells[x - 1, y].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
            }
            // Down, left and right. Each touching pair must be equal, for example c's bottom 4
            // against the lower card's top 4.
            if (y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Card.Values[0] == c.Card.Values[2] && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Card.Values[1] == c.Card.Values[3] && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Card.Values[3] == c.Card.Values[1] && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None)
            {
                Cells[x, y + 1].Owner = owner;
                Cells[x - 1, y].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
            }
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Card.Values[2] == c.Card.Values[0] && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Card.Values[1] == c.Card.Values[3] && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Card.Values[3] == c.Card.Values[1] && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None)
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x - 1, y].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
            }
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Card.Values[2] == c.Card.Values[0] && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Card.Values[1] == c.Card.Values[3] && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None && y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Card.Values[0] == c.Card.Values[2] && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None)
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x - 1, y].Owner = owner;
                Cells[x, y + 1].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
            }
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Card.Values[2] == c.Card.Values[0] && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Card.Values[3] == c.Card.Values[1] && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None && y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Card.Values[0] == c.Card.Values[2] && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None)
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                Cells[x, y + 1].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
            }
            // Pairs start here. A single matching neighbor on its own never captures in this
            // group.
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Card.Values[2] == c.Card.Values[0] && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Card.Values[1] == c.Card.Values[3] && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None)
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x - 1, y].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
            }
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Card.Values[2] == c.Card.Values[0] && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Card.Values[0] == c.Card.Values[2] && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None)
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x, y + 1].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
            }
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Card.Values[2] == c.Card.Values[0] && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Card.Values[3] == c.Card.Values[1] && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None)
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
            }
            if (x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Card.Values[1] == c.Card.Values[3] && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Card.Values[3] == c.Card.Values[1] && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None)
            {
                Cells[x - 1, y].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
            }
            if (y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Card.Values[0] == c.Card.Values[2] && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Card.Values[1] == c.Card.Values[3] && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None)
            {
                Cells[x, y + 1].Owner = owner;
                Cells[x - 1, y].Owner = owner;
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
            }
            if (y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Card.Values[0] == c.Card.Values[2] && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Card.Values[3] == c.Card.Values[1] && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None)
            {
                Cells[x, y + 1].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
            }
            // Sum group. All four touching pairs must add to one total. Example: top 3 with the
            // upper card's bottom 4, right 5 with the right card's left 2, bottom 1 with the lower
            // card's top 6, and left 6 with the left card's right 1 all make 7, so all four flip.
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None)
            {
                int sum = Cells[x, y - 1].Card.Values[2] + c.Card.Values[0];
                if (sum == Cells[x + 1, y].Card.Values[3] + c.Card.Values[1] && sum == Cells[x, y + 1].Card.Values[0] + c.Card.Values[2] && sum == Cells[x - 1, y].Card.Values[1] + c.Card.Values[3])
                {
                    Cells[x, y - 1].Owner = owner;
                    Cells[x, y + 1].Owner = owner;
                    Cells[x + 1, y].Owner = owner;
                    Cells[x - 1, y].Owner = owner;
                    CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                    CalcCapture(y + 1, x, Cells[x, y + 1], owner);
                    CalcCapture(y, x + 1, Cells[x + 1, y], owner);
                    CalcCapture(y, x - 1, Cells[x - 1, y], owner);
                }
            }
            // Three-neighbor sums: the first pair's sum is compared with each of the other two.
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None && Cells[x, y - 1].Card.Values[2] + c.Card.Values[0] == Cells[x + 1, y].Card.Values[3] + c.Card.Values[1] && Cells[x, y - 1].Card.Values[2] + c.Card.Values[0] == Cells[x - 1, y].Card.Values[1] + c.Card.Values[3])
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                Cells[x - 1, y].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
            }
            if (y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None && Cells[x, y + 1].Card.Values[0] + c.Card.Values[2] == Cells[x + 1, y].Card.Values[3] + c.Card.Values[1] && Cells[x, y + 1].Card.Values[0] + c.Card.Values[2] == Cells[x - 1, y].Card.Values[1] + c.Card.Values[3])
            {
                Cells[x, y + 1].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                Cells[x - 1, y].Owner = owner;
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
            }
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None && Cells[x, y - 1].Card.Values[2] + c.Card.Values[0] == Cells[x, y + 1].Card.Values[0] + c.Card.Values[2] && Cells[x, y - 1].Card.Values[2] + c.Card.Values[0] == Cells[x - 1, y].Card.Values[1] + c.Card.Values[3])
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x, y + 1].Owner = owner;
                Cells[x - 1, y].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
            }
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None && Cells[x, y - 1].Card.Values[2] + c.Card.Values[0] == Cells[x, y + 1].Card.Values[0] + c.Card.Values[2] && Cells[x, y - 1].Card.Values[2] + c.Card.Values[0] == Cells[x + 1, y].Card.Values[3] + c.Card.Values[1])
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x, y + 1].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
            }
            // Two-neighbor sums. As with matching sides, a lone neighbor cannot be captured by
            // this group.
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None && Cells[x, y - 1].Card.Values[2] + c.Card.Values[0] == Cells[x - 1, y].Card.Values[1] + c.Card.Values[3])
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x - 1, y].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
            }
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None && Cells[x, y - 1].Card.Values[2] + c.Card.Values[0] == Cells[x + 1, y].Card.Values[3] + c.Card.Values[1])
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
            }
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None && y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None && Cells[x, y - 1].Card.Values[2] + c.Card.Values[0] == Cells[x, y + 1].Card.Values[0] + c.Card.Values[2])
            {
                Cells[x, y - 1].Owner = owner;
                Cells[x, y + 1].Owner = owner;
                CalcCapture(y - 1, x, Cells[x, y - 1], owner);
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
            }
            if (x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None && Cells[x - 1, y].Card.Values[1] + c.Card.Values[3] == Cells[x + 1, y].Card.Values[3] + c.Card.Values[1])
            {
                Cells[x - 1, y].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
            }
            if (y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None && x > 0 && Cells[x - 1, y].Card != null && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None && Cells[x, y + 1].Card.Values[0] + c.Card.Values[2] == Cells[x - 1, y].Card.Values[1] + c.Card.Values[3])
            {
                Cells[x, y + 1].Owner = owner;
                Cells[x - 1, y].Owner = owner;
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
                CalcCapture(y, x - 1, Cells[x - 1, y], owner);
            }
            if (y < 4 && Cells[x, y + 1].Card != null && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None && x < 4 && Cells[x + 1, y].Card != null && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None && Cells[x, y + 1].Card.Values[0] + c.Card.Values[2] == Cells[x + 1, y].Card.Values[3] + c.Card.Values[1])
            {
                Cells[x, y + 1].Owner = owner;
                Cells[x + 1, y].Owner = owner;
                CalcCapture(y + 1, x, Cells[x, y + 1], owner);
                CalcCapture(y, x + 1, Cells[x + 1, y], owner);
            }
            // Basic group: a neighbor flips when its facing side is strictly lower than c's, for
            // example c's top 6 against the upper card's bottom 4. These flips do not recurse, and
            // equal sides never flip here.
            if (y > 0 && Cells[x, y - 1].Card != null && Cells[x, y - 1].Card.Values[2] < c.Card.Values[0] && Cells[x, y - 1].Owner != owner && Cells[x, y - 1].Owner != Owner.None)
            {
                Cells[x, y - 1].Owner = owner;
            }
            if (y < 4 && Cells[x, y + 1].Card != null && c.Card != null && Cells[x, y + 1].Card.Values[0] < c.Card.Values[2] && Cells[x, y + 1].Owner != owner && Cells[x, y + 1].Owner != Owner.None)
            {
                Cells[x, y + 1].Owner = owner;
            }
            if (x > 0 && Cells[x - 1, y].Card != null && c.Card != null && Cells[x - 1, y].Card.Values[1] < c.Card.Values[3] && Cells[x - 1, y].Owner != owner && Cells[x - 1, y].Owner != Owner.None)
            {
                Cells[x - 1, y].Owner = owner;
            }
            if (x < 4 && Cells[x + 1, y].Card != null && c.Card != null && Cells[x + 1, y].Card.Values[3] < c.Card.Values[1] && Cells[x + 1, y].Owner != owner && Cells[x + 1, y].Owner != Owner.None)
            {
                Cells[x + 1, y].Owner = owner;
            }
        }
        /// <summary>
        /// Greedy move. For each card in hand, every empty cell is scored with CalcWorth, and the
        /// best card and cell are kept. Null hand slots are skipped, but i still advances so
        /// bestHandIndex stays a valid hand index.
        /// </summary>
        private void AITurn()
        {
            // place, bestWorth and bestHandIndex hold the best move seen so far; place uses X for
            // the column and Y for the row.
            Point place = new(0, 0);
            int bestWorth = 0;
            // Starting bestWorth at 0 with a >= test means any empty cell beats the initial choice.
            // On equal scores, the card or cell visited later wins.
            int bestHandIndex = 0;
            // Tracks the hand slot of card, since foreach gives no index.
            int i = 0;
            foreach (Card card in AIHand.Cards)
            {
                if (card is null)
                {
                    i++;
                    continue;
                }
                // The scan goes row by row, so when all scores are equal, the last non-null card
                // goes to the empty cell in the highest-numbered row, at its highest column.
                for (int y = 0; y < 5; y++)
                {
                    for (int x = 0; x < 5; x++)
                    {
                        if(Cells[x, y].Owner == Owner.None)
                        {
                            int worth = CalcWorth(card, x, y);
                            if (worth >= bestWorth)
                            {
                                place.X = x;
                                place.Y = y;
                                bestWorth = worth;
                                bestHandIndex = i;
                            }
                        }
                    }
                }
                i++;
            }
            // The chosen cell takes the card from the winning slot, and captures run before that
            // slot is refilled.
            Cells[place.X, place.Y].Owner = Owner.AI;
            Cells[place.X, place.Y].Card = AIHand.Cards[bestHandIndex];
            // CalcCapture takes the row first, as in the player's move.
            CalcCapture(place.Y, place.X, Cells[place.X, place.Y], Owner.AI);
            // Refills the played slot from the AI deck, or empties it once the deck has run out.
            // The return keeps the refill from being overwritten.
            if(AIDeck.Cards.Count > 0)
            {
                AIHand.Cards[bestHandIndex] = AIDeck.Cards.Dequeue();
                return;
            }
            AIHand.Cards[bestHandIndex] = null;
        }
        /// <summary>
        /// Scores placing c at column x, row y for the AI. The cell earns 2 points for each board
        /// edge it lies on, so a corner earns 4. It also earns the full Values sum of each
        /// player-owned neighbor whose facing side c beats by the basic rule; matching and sum
        /// captures are not counted. Example: at (0, 2), with a player card on the right whose
        /// values are 3, 4, 5, 2, c's right side 6 beats its left 2, so worth is 2 + 14 = 16.
        /// </summary>
        public int CalcWorth(Card c, int x, int y)
        {
            int worth = 0;
            if (x == 0) worth += 2;
            if (y == 0) worth += 2;
            if (x == 4) worth += 2;
            if (y == 4) worth += 2;
            if (x > 0 && Cells[x - 1, y].Card != null && c.Values[3] > Cells[x - 1, y].Card.Values[1] && Cells[x - 1, y].Owner == Owner.Player)
            {
                worth += Cells[x - 1, y].Card.Values.Sum();
            }
            if (x < 4 && Cells[x + 1, y].Card != null && c.Values[1] > Cells[x + 1, y].Card.Values[3] && Cells[x + 1, y].Owner == Owner.Player)
            {
                worth += Cells[x + 1, y].Card.Values.Sum();
            }
            if (y > 0 && Cells[x, y - 1].Card != null && c.Values[0] > Cells[x, y - 1].Card.Values[2] && Cells[x, y - 1].Owner == Owner.Player)
            {
                worth += Cells[x, y - 1].Card.Values.Sum();
            }
            if (y < 4 && Cells[x, y + 1].Card != null && c.Values[2] > Cells[x, y + 1].Card.Values[0] && Cells[x, y + 1].Owner == Owner.Player)
            {
                worth += Cells[x, y + 1].Card.Values.Sum();
            }
            return worth;
        }
        /// <summary>
        /// Draws every cell with the texture for its owner, then both hands, then the selected card
        /// at _destination over the _front background. That last step opens and closes its own
        /// SpriteBatch pass, so the caller must not have one open, since SpriteBatch throws when
        /// Begin is called twice without End.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Cell cell in Cells)
            {
                cell.Draw(spriteBatch, Textures[cell.Owner], SpriteFont);
            }
            PlayerHand.Draw(spriteBatch, SpriteFont);
            AIHand.Draw(spriteBatch, SpriteFont);
            // The dragged card shows whenever a filled slot is selected, not only while the mouse
            // is held, and it is drawn at the last _destination.
            if(PlayerHand.SelectedIndex >= 0 && PlayerHand.Cards[PlayerHand.SelectedIndex] != null)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(_front, _destination, Color.White);
                spriteBatch.End();
                PlayerHand.Cards[PlayerHand.SelectedIndex].Draw(spriteBatch, _destination, SpriteFont, false);
            }
        }
    }
}
