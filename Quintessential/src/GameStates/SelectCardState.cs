/*
 * Shows a paged picker of an assigned Library, five cards per page, and on a left click over a
 * card adds that card to Game1.Library, saves it and pops this state. Draw stores the card under
 * the mouse in _libraryIndex, and the next Update acts on it. Arrow keys or chevron clicks change
 * the page.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using QuintessentialLib;
using Ixvelia;
using System;
using System.Linq;
using Point = Microsoft.Xna.Framework.Point;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace Quintessential.GameStates;

public class SelectCardState : BaseGameState
{
    SpriteFont _font;
    SpriteFont _largeFont;
    Texture2D _leftTexture;
    Texture2D _rightTexture;
    Texture2D _background;
    /// <summary>
    /// Supplies the choices; it must be set through Library before the state updates or draws,
    /// since both read _library.Cards.
    /// </summary>
    Library _library;
    
    int _page = 0;
    /// <summary>
    /// -1 means no card is under the mouse.
    /// </summary>
    int _libraryIndex = -1;

    /// <summary>
    /// Chevron bounds are in unscaled coordinates and are scaled by Settings.Scale for both drawing
    /// and hit testing.
    /// </summary>
    Rectangle _leftDestination;
    Rectangle _rightDestination;

    public Library Library { get => _library; set => _library = value; }

    public SelectCardState(Game game) : base(game) { }

    protected override void LoadContent()
    {
        _font = Game.Content.Load<SpriteFont>("Fonts/gamefont");
        _largeFont = Game.Content.Load<SpriteFont>("Fonts/largefont");

        _leftTexture = Game.Content.Load<Texture2D>("Icons/left-chevron");
        _rightTexture = Game.Content.Load<Texture2D>("Icons/right-chevron");
        _background = Game.Content.Load<Texture2D>("qd-background");

        _leftDestination = new Rectangle(150, 70, 200, 160);
        _rightDestination = new Rectangle(1520, 70, 200, 160);
        base.LoadContent();
    }

    public override void Update(GameTime gameTime)
    {
        // && binds tighter than ||, so a key release alone turns the page, while the mouse must be
        // over the chevron and released.
        if (Xin.CheckKeyRelease(Keys.Right) || _rightDestination.Scale(Settings.Scale).Contains(Xin.MouseAsPoint) && Xin.CheckMouseReleased(MouseButton.Left))
        {
            _page += 1;
            // Clamps to (Count - 1) / 5, so 10 cards give pages 0 and 1, and 12 cards pages 0
            // to 2.
            if (_page > (_library.Cards.Count - 1) / 5)
            {
                // With an empty library (0 - 1) / 5 truncates to 0, so the page stays 0.
                _page = (_library.Cards.Count - 1) / 5;
            }
            return;
        }
        else if (Xin.CheckKeyRelease(Keys.Left) || _leftDestination.Scale(Settings.Scale).Contains(Xin.MouseAsPoint) && Xin.CheckMouseReleased(MouseButton.Left))
        {
            _page -= 1;
            if (_page < 0)
            {
                _page = 0;
            }
            return;
        }
        else if (Xin.CheckMouseReleased(MouseButton.Left) && _libraryIndex >= 0)
        {
            var card = _library.Cards[_libraryIndex];
            Game1.Library.AddCard(card);
            Game1.Library.Save();
            _manager.PopState();
        }
        base.Update(gameTime);
    }

    public override void Draw(GameTime gameTime)
    {
        var titleSize = _largeFont.MeasureString("Select your prize!") * Settings.Scale;
        GameRef.SpriteBatch.Begin();
        GameRef.SpriteBatch.Draw(_background, new Rectangle(Point.Zero, Settings.Resolution), Color.White);
        GameRef.SpriteBatch.DrawString(_largeFont, "Select your prize!", new Vector2((Settings.Resolution.X - titleSize.X) / 2, 20).Scale(Settings.Scale), Color.White, 0, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1);
        GameRef.SpriteBatch.Draw(_leftTexture, _leftDestination.Scale(Settings.Scale), Color.White);
        GameRef.SpriteBatch.Draw(_rightTexture, _rightDestination.Scale(Settings.Scale), Color.White);
        GameRef.SpriteBatch.End();

        // Cleared every frame so moving off the cards drops the pick.
        _libraryIndex = -1;
        for (int i = _page * 5; i < 5 + _page * 5 && i < _library.Cards.Count; i++)
        {
            // i % 5 picks the slot; card 7 on page 1 sits in slot 2 at x = 850.
            Rectangle destination = new Rectangle(350 + 250 * (i % 5), 100, 225, 180);
            _library.Cards[i].Draw(GameRef.SpriteBatch, destination, _font, true);
            if (destination.Scale(Settings.Scale).Contains(Xin.MouseAsPoint))
            {
                _libraryIndex = i;
            }
        }
        base.Draw(gameTime);
    }

    public override void Show()
    {
        base.Show();
        // Each new showing starts on the first page.
        _page = 0;
    }
}
