using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixvelia;
using Quintessential.GameStates;
using QuintessentialLib;
namespace Quintessential
{
    /// <summary>
    /// The Main Entry point for the game.
    /// The game components and the game states are created here. The 
    /// states are pushed onto a stack in the StateManager, which updates 
    /// and draws the active states each frame.
    /// </summary>
    public class Game1 : Game
    {
        readonly GraphicsDeviceManager _graphics;
        SpriteBatch _spriteBatch;
        readonly StateManager _stateManager;

        /// <summary>
        /// Quintessential library
        /// </summary>
        public static Library Library { get; private set; }

        /// <summary>
        /// Card Collection.
        /// </summary>
        public static CardCollection CardCollection { get; private set; }

        /// <summary>
        /// Sprite batch that will draw textures.
        /// </summary>
        public SpriteBatch SpriteBatch { get { return _spriteBatch; } }

        /// <summary>
        /// GamePlayState
        /// </summary>
        public GamePlayState GamePlayState { get; private set; }

        /// <summary>
        /// GameOverState
        /// </summary>
        public GameOverState GameOverState { get; private set; }

        /// <summary>
        /// DeckBuilderState
        /// </summary>
        public DeckBuilderState DeckBuilderState { get; private set; }

        /// <summary>
        /// SaveDeckState
        /// </summary>
        public SaveDeckState SaveDeckState { get; private set; }
        /// <summary>
        /// MainMenuState
        /// </summary>
        public MainMenuState MainMenuState { get; private set; }

        /// <summary>
        /// RandomState
        /// </summary>
        public RandomState RandomState { get; private set; }

        /// <summary>
        /// LoadDeckState
        /// </summary>
        public LoadDeckState LoadDeckState { get; private set; }

        /// <summary>
        /// SelectCardState
        /// </summary>
        public SelectCardState SelectCardState { get; private set; }
        
        /// <summary>
        /// MessageState
        /// </summary>
        public MessageState MessageState { get; private set; }

        /// <summary>
        /// OptionsState
        /// </summary>
        public OptionsState OptionsState { get; private set; }

        /// <summary>
        /// CampaignState
        /// </summary>
        public CampaignState CampaignState { get; private set; }
        

        /// <summary>
        /// The constructor that sets up the game.
        /// It adds the game components as well as the game states
        /// and pushes the main menu onto the state stack.
        /// </summary>
        public Game1()
        {
            _graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";            
            IsMouseVisible = true;

            // Components update and draw in the order they are added, so input and textures are
            // set up before the StateManager runs the states.
            Components.Add(new AudioManager(this));
            Components.Add(new FramesPerSecond(this));
            Components.Add(new TextureManager(this));
            Components.Add(new Xin(this));
            _stateManager = new StateManager(this);
            Components.Add(_stateManager);
            
            // Every state is built up front so that any state can push another through the
            // properties on this class.
            GamePlayState = new GamePlayState(this);
            GameOverState = new GameOverState(this);
            DeckBuilderState = new DeckBuilderState(this);
            SaveDeckState = new SaveDeckState(this);
            LoadDeckState = new LoadDeckState(this);
            MainMenuState = new MainMenuState(this);
            RandomState = new RandomState(this);
            SelectCardState = new SelectCardState(this);
            MessageState = new MessageState(this);
            CampaignState = new CampaignState(this);
            OptionsState = new OptionsState(this);
            // The main menu is the only state on the stack when the game starts.
            _stateManager.PushState(MainMenuState);
        }

        /// <summary>
        /// Loads the settings, collects the supported 16:9 and 4:3
        /// display modes and applies the chosen resolution.
        /// </summary>
        protected override void Initialize()
        {
            // Settings must be loaded before the resolution below is read from them.
            Settings.Load();
            foreach (DisplayMode mode in _graphics.GraphicsDevice.Adapter.SupportedDisplayModes)
            {
                // Exact float equality is used, so only modes whose ratio computes to exactly 16/9
                // or 4/3 are kept. For example, 1920x1080 gives exactly 16/9.
                if (mode.AspectRatio == 16f / 9f || mode.AspectRatio == 4f/3f)
                {
                    Settings.SupportedModes.Add(mode);
                }
            }
            // The back buffer takes the saved resolution even if it is not one of the collected
            // modes.
            _graphics.PreferredBackBufferWidth = Settings.Resolution.X;
            _graphics.PreferredBackBufferHeight = Settings.Resolution.Y;
            _graphics.ApplyChanges();

            base.Initialize();        
        }

        /// <summary>
        /// Loads the card collection, the card textures,
        /// the library and the campaign.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            _spriteBatch = new SpriteBatch(GraphicsDevice);

            // The collection must be loaded before the library, because both the library and the
            // campaign refer to cards by name.
            CardCollection = Content.Load<CardCollection>("Cards/Card Collection");
            Card.Frame = Content.Load<Texture2D>("Cards/Frame");
            foreach (Card card in CardCollection.Cards.Values)
            {
                // A texture name maps to the asset "Cards/<TextureName>".
                card.Texture = Content.Load<Texture2D>("Cards/" + card.TextureName);
            }
            // FillCards is called after Load so that the library's entries point at the loaded
            // Card objects that already have textures.
            Library = Library.Load(CardCollection);
            Library.FillCards(CardCollection);
            // On first run the campaign comes from content. Only the first character starts
            // unlocked.
            if (!Campaign.Exists)
            {
                CampaignState.Campaign = Content.Load<Campaign>("Campaign");
                CampaignState.Campaign.Characters[0].Locked = false;
                foreach(Character c in CampaignState.Campaign.Characters)
                {
                    // A texture name starting with "m" loads from the Male folder. Any other first
                    // letter loads from the Female folder. Substring throws on an empty name.
                    if(c.TextureName.Substring(0, 1) != "m")
                        c.Texture = Content.Load<Texture2D>("Characters/Female/" + c.TextureName);
                    else
                        c.Texture = Content.Load<Texture2D>("Characters/Male/" + c.TextureName);
                }
            }
            else
                CampaignState.Campaign = Campaign.Load(Content);
            // Saving at this point means later runs take the Campaign.Load branch.
            CampaignState.Campaign.Save();
            // RandomState shares the same Campaign instance, so unlocks made in one state are seen
            // in the other.
            RandomState.Campaign = CampaignState.Campaign;
        }

        /// <summary>
        /// All updates to the game objects happen here or with 
        /// calls to updates from other classes.
        /// </summary>
        /// <param name="gameTime">Keeps track of ticks to let us know
        /// how much time is being attributed to update and draw operations,
        /// as well as total game time</param>
        protected override void Update(GameTime gameTime)
        {
            // Skipping updates while the window is inactive pauses input and all game states.
            if (!IsActive)
                return;

            base.Update(gameTime);
        }

        /// <summary>
        /// Clears the screen and lets the game components,
        /// including the StateManager, draw themselves.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.DarkSlateBlue);
            
            base.Draw(gameTime);
        }
    }
}
