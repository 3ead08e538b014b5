/*
 * Runs the world-map interlude between levels. The constructor and Initialize set up twenty
 * cities, three named regions, water sparkle emitters and a swaying striped border. A small state
 * machine then waits briefly, plays the current city's flag fanfare, makes the next city
 * selectable and, on a button press, flies the player's plane there before the screen exits and
 * any comic for the level is added. MapCity objects run their own flag and highlight animations
 * and report back through return values, while the screen owns the plane position and drives the
 * shared particle manager. Map-local coordinates are shifted by the top-left corner of the centred
 * main map sprite.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TalnoNo {
    class MapScreen: MenuScreen {
        /// <summary>
        /// Duration argument given to GetDelta for the flight, and also reused as the pulse period
        /// of the demo badge.
        /// </summary>
        private const float TRAVELTIME = 2.5f;
        private WaterSparkler[] waterSparklers;
        private BirdManager birdManager;
        private Level level;
        private Vector2 playerPos;
        private float playerAngle;
        private float playerSmokeTimer;
        private Vector2 lastPlayerPos;
        private MapCity[] cities;
        /// <summary>
        /// One-based level number. cities[activeLevel - 1] is the city the plane circles and whose
        /// flag is raised, and cities[activeLevel] is the one the player flies to.
        /// </summary>
        private int activeLevel;
        private List<BorderObject> borderList;
        private RegionObject[] regions;
        /// <summary>
        /// Shared by the states: it counts seconds in InitialDelay, then holds 0 to 1 flight
        /// progress in GotoCity.
        /// </summary>
        private float stateTimer;
        private MapState state;
        /// <summary>
        /// Ensures the level's comic screen is queued at most once.
        /// </summary>
        private bool showedComic;
        private bool initialZoom;
        enum MapState {
            InitialDelay,
            FlagFanfare,
            WaitForInput,
            GotoCity,
        }

        public MapScreen(int curLevel, Level lvl) {
            birdManager = new BirdManager();
            birdManager.minAlpha = 250;
            birdManager.maxAlpha = 255;
            birdManager.drawShadow = true;
            level = lvl;
            transitionOnTime = 0.5f;
            transitionOffTime = 0.5f;
            // Levels below 1 are raised to 1, so activeLevel - 1 is a valid city index.
            curLevel = Math.Max(curLevel, 1);
            activeLevel = curLevel;
            // Sparkler centres are map-local pixels paired with an emission radius. They are moved
            // into screen space when they fire.
            waterSparklers = new WaterSparkler[8]{
                new WaterSparkler(new Vector2(324,624),80),
                new WaterSparkler(new Vector2(83,83),80),
                new WaterSparkler(new Vector2(530,235),80),
                new WaterSparkler(new Vector2(884,548),50),
                new WaterSparkler(new Vector2(880,46),50),
                new WaterSparkler(new Vector2(626,261),50),
                new WaterSparkler(new Vector2(590,660),50),
                new WaterSparkler(new Vector2(460,370),50),
            };
            // Region rectangles are in map-local pixels and carry the name that is drawn while a
            // region's transition is above zero.
            regions = new RegionObject[3]{
                new RegionObject(new Rectangle(34,25,432,661),Resource.MapNameMath),
                new RegionObject(new Rectangle(564,74,346,245),Resource.MapNameVocab),
                new RegionObject(new Rectangle(469,323,437,366),Resource.MapNameGeo),
            };

        }

        public override void Initialize() {
            birdManager.PrePopulate();
            Assets.particleManager.Reset();
            // City positions are map-local. The MapCity constructor adds the map's top-left
            // corner, using the screen centre at the time Initialize runs.
            cities = new MapCity[20] {
                new MapCity(new Vector2(184,162)),//1
                new MapCity(new Vector2(120,273)),//2
                new MapCity(new Vector2(165,387)),//3
                new MapCity(new Vector2(60,480)),//4
                new MapCity(new Vector2(177,516)),//5
                new MapCity(new Vector2(248,445)),//6
                new MapCity(new Vector2(364,383)),//7
                new MapCity(new Vector2(270,334)),//8
                new MapCity(new Vector2(295,278)),//9
                new MapCity(new Vector2(360,244)),//10
                new MapCity(new Vector2(433,76)),//11
                new MapCity(new Vector2(628,116)),//12
                new MapCity(new Vector2(808,108)),//13
                new MapCity(new Vector2(830,295)),//14
                new MapCity(new Vector2(580,330)),//15
                new MapCity(new Vector2(540,430)),//16
                new MapCity(new Vector2(586,520)),//17
                new MapCity(new Vector2(727,490)),//18
                new MapCity(new Vector2(840,430)),//19
                new MapCity(new Vector2(812,626)),//20
            };
            // Every city before the current one is shown finished. For activeLevel 3, cities 0 and
            // 1 get SetDone, city 2 plays its flag fanfare and city 3 becomes the target.
            for(int c = 0; c < cities.Length; c++) {
                if(c < activeLevel-1) {
                    cities[c].SetDone();
                }
            }
            GenerateBorderData();
            base.Initialize();
        }

        private void GenerateBorderData() {
            borderList = new List<BorderObject>();
            Vector2 mainMapSize = new Vector2(Sprites.map.mainmap.rectangle.Width,Sprites.map.mainmap.rectangle.Height);
            mainMapSize.Y -= 32; //skirt trick
            Vector2 screenCenter = Helpers.GetScreenCenter();
            int borderInset = 53;
            // Blocks are spaced by the border sprite height minus 2, so neighbours overlap by two
            // pixels. For example, an adjusted height of 600 with a 22-pixel sprite gives (600 -
            // 106) / 20 = 24 after integer division, and the loop below lays 25 blocks.
            int borderCount = (int)(mainMapSize.Y - (borderInset*2)) / (Sprites.map.border.rectangle.Height - 2);
            // Left edge column: it starts at the map's top-left corner, is pushed down past the
            // inset, and alternates orange and white blocks.
            Vector2 currentBlock = screenCenter + new Vector2(mainMapSize.X * -0.5f, mainMapSize.Y * -0.5f);
            currentBlock.Y += (borderInset+8);
            bool alternate = true;
            for(int y = 0; y < borderCount+1; y++) {
                MakeBorderBlock(currentBlock, alternate ? new Color(255, 140, 0) : Color.White);
                alternate = !alternate;
                currentBlock.Y += (Sprites.map.border.rectangle.Height - 2);
            }

            // Right edge column, laid the same way from the top-right corner.
            currentBlock = screenCenter + new Vector2(mainMapSize.X * 0.5f, mainMapSize.Y * -0.5f);
            currentBlock.Y += (borderInset + 8);
            alternate = true;
            for(int y = 0; y < borderCount + 1; y++) {
                MakeBorderBlock(currentBlock, alternate ? new Color(255, 140, 0) : Color.White);
                alternate = !alternate;
                currentBlock.Y += (Sprites.map.border.rectangle.Height - 2);
            }

            // Top edge row. The count is recomputed from the width but still steps by the sprite
            // height, and this row has no extra block like the columns.
            currentBlock = screenCenter + new Vector2(mainMapSize.X * -0.5f, mainMapSize.Y * -0.5f);
            currentBlock.X += (borderInset + 12);
            borderCount = (int)(mainMapSize.X - (borderInset*2))/(Sprites.map.border.rectangle.Height - 2);
            alternate = true;
            for(int x = 0; x < borderCount; x++) {
                MakeBorderBlock(currentBlock, alternate ? new Color(255, 140, 0) : Color.White);
                alternate = !alternate;
                currentBlock.X += (Sprites.map.border.rectangle.Height - 2);
            }

            // Bottom edge row, laid the same way from the bottom-left corner.
            currentBlock = screenCenter + new Vector2(mainMapSize.X * -0.5f, mainMapSize.Y * 0.5f);
            currentBlock.X += (borderInset + 12);
            borderCount = (int)(mainMapSize.X - (borderInset * 2)) / (Sprites.map.border.rectangle.Height - 2);
            alternate = true;
            for(int x = 0; x < borderCount; x++) {
                MakeBorderBlock(currentBlock, alternate ? new Color(255, 140, 0) : Color.White);
                alternate = !alternate;
                currentBlock.X += (Sprites.map.border.rectangle.Height - 2);
            }
            // Corner pieces sit 23 pixels inside each map corner and are rotated by quarter turns
            // given in radians.
            MakeCornerBlock(screenCenter + new Vector2(mainMapSize.X * -0.5f, mainMapSize.Y * -0.5f) + new Vector2(23, 23), 0f);
            MakeCornerBlock(screenCenter + new Vector2(mainMapSize.X * -0.5f, mainMapSize.Y * 0.5f) + new Vector2(23, -23), 1.57f);
            MakeCornerBlock(screenCenter + new Vector2(mainMapSize.X * 0.5f, mainMapSize.Y * -0.5f) + new Vector2(-23, 23), -1.57f);
            MakeCornerBlock(screenCenter + new Vector2(mainMapSize.X * 0.5f, mainMapSize.Y * 0.5f) + new Vector2(-23, -23), -3.14f);
        }

        private void MakeCornerBlock(Vector2 startPos, float angle) {
            BorderObject b = new BorderObject();
            b.position = startPos;
            b.spriteData = Sprites.map.corner;
            b.color = Color.White;
            b.angle = angle;
            // Corners sway by at most 2 pixels, at speeds of 2 to 4, which is less than edge
            // blocks. Each object gets its own random amplitude and speed.
            b.swayX = Helpers.RandFloat(-2, 2);
            b.swayY = Helpers.RandFloat(-2, 2);
            b.swayXSpeed = Helpers.RandFloat(2, 4);
            b.swayYSpeed = Helpers.RandFloat(2, 4);
            borderList.Add(b);
        }

        private void MakeBorderBlock(Vector2 startPos, Color color) {
            BorderObject b = new BorderObject();
            b.position = startPos;
            b.spriteData = Sprites.map.border;
            b.color = color;
            // Edge blocks take a random quarter-turn rotation, so the same sprite appears in
            // different orientations.
            b.angle = GetRandAngle();
            b.swayX = Helpers.RandFloat(-3,3);
            b.swayY = Helpers.RandFloat(-3, 3);
            b.swayXSpeed = Helpers.RandFloat(2, 6);
            b.swayYSpeed = Helpers.RandFloat(2, 6);
            borderList.Add(b);
        }

        private float GetRandAngle() {
            // RandInt(4) is handled as returning 0 to 3. A 3, or any other value, falls through to
            // a half turn.
            int rnd = Helpers.RandInt(4);
            if(rnd == 0) {
                return 0;
            } else if(rnd == 1) {
                return 1.57f;
            } else if(rnd == 2) {
                return -1.57f;
            }
            return 3.14f;
        }

        /// <summary>
        /// On leaving, particles are cleared, the level flashes white if one was supplied, and the
        /// clouds are reset before the base exit logic runs.
        /// </summary>
        public override void Exited() {
            Assets.particleManager.Reset();
            if(level != null) {
                level.FlashWhite();
            }
            Helpers.InitialClouds();
            base.Exited();
        }

        public override void Update(float elapsedTime) {
            // While another screen is on top, birds, particles, states and the plane all stand
            // still and only the base class updates.
            if(!ScreenManager.IsTopScreen(this)) {
                base.Update(elapsedTime);
                return;
            }
            birdManager.Update(elapsedTime);
            Assets.particleManager.Update(elapsedTime);
            UpdateStates(elapsedTime);
            // A plane trail particle is emitted every 0.1 seconds at the plane's current position
            // and heading.
            playerSmokeTimer-=elapsedTime;
            if(playerSmokeTimer <= 0) {
                playerSmokeTimer = 0.1f;
                Assets.particleManager.AddTinyPlaneTrail(playerPos, playerAngle);
            }
            if(state != MapState.GotoCity) {
                // Outside the flight the plane orbits the current city at radius 24. The offset
                // (cos(a + 1.57), sin(a - 1.57)) * 24 equals (-sin a, -cos a) * 24, so at world
                // time 0 the plane sits 24 pixels above the city, and the angle decreases as time
                // passes.
                playerAngle = Helpers.worldTime * -1;
                playerPos = cities[activeLevel-1].Position;
                playerPos.Y += (float)Math.Sin(playerAngle - 1.57f) * 24;
                playerPos.X += (float)Math.Cos(playerAngle + 1.57f) * 24;
            } else {
                // During the flight, stateTimer is progress from the orbit point where the press
                // happened to the next city. Reaching 1 calls ExitScreen and HandleComic.
                stateTimer = Helpers.GetDelta(elapsedTime, MapScreen.TRAVELTIME, stateTimer);
                playerPos = Helpers.Lerp(lastPlayerPos, cities[activeLevel].Position, stateTimer);
                if(stateTimer >= 1f) {
                    ExitScreen();
                    HandleComic();
                }
            }
            base.Update(elapsedTime);
        }

        private void HandleComic() {
            // This guard stops a later call from adding the comic again. A level without a comic
            // skips it, but the flag is still set.
            if(showedComic) {
                return;
            }
            showedComic = true;
            LevelInfo curLevel = level.GetCurrentLevel();
            if(curLevel.comicScreen == null) {
                return;
            }
            ScreenManager.AddScreen(curLevel.comicScreen);
        }

        private void UpdateStates(float elapsedTime) {
            // No state advances until the screen has fully transitioned in.
            if(Transition < 1f) {
                return;
            }
            if(state == MapState.InitialDelay) {
                if(!initialZoom) {
                    initialZoom = true;
                }
                // Half a second of delay, then the current city's flag sequence begins.
                stateTimer += elapsedTime;
                if(stateTimer >= 0.5f) {
                    stateTimer = 0;
                    state = MapState.FlagFanfare;
                }
            } else if(state == MapState.FlagFanfare) {
                // UpdateFlagFanfare returns true while its sequence is running. Once it returns
                // false, the fanfare ends and input opens.
                bool done = !cities[activeLevel - 1].UpdateFlagFanfare(elapsedTime);
                if(done) {
                    stateTimer = 0;
                    state = MapState.WaitForInput;
                }
            } else if(state == MapState.WaitForInput) {
                // Called every frame in WaitForInput. It switches the next city to available and
                // keeps growing its highlight.
                cities[activeLevel].UpdateAvailableFanfare(elapsedTime);
            }
        }

        public override void UpdateInput(float elapsedTime, InputManager inputManager) {
            if(state == MapState.WaitForInput) {
                for(int r = 0; r < regions.Length; r++) {
                    regions[r].Update(elapsedTime, inputManager);
                }
            }
            // The next city is polled every frame but only reports a pick while available, which
            // first happens in WaitForInput. Once picked it becomes clicked and returns false from
            // then on.
            bool picked = cities[activeLevel].UpdateInput(elapsedTime, inputManager);
            if(picked) {
                Vector2 goal = cities[activeLevel].Position;
                state = MapState.GotoCity;
                // The flight starts from the current orbit point, and the plane heading is the
                // negated vector angle toward the city.
                lastPlayerPos = playerPos;
                playerAngle = Helpers.GetVectorAngle(playerPos, goal);
                playerAngle *= -1;
                stateTimer = 0;
                for(int r = 0; r < regions.Length; r++) {
                    // Zeroing the region transitions hides every region label during the flight.
                    regions[r].transition = 0;
                }
            }
            base.UpdateInput(elapsedTime, inputManager);
        }

        public override void Draw(float elapsedTime) {
            Helpers.DrawDarkenScreen(Transition);
            Color fade = Helpers.fadeColor(Color.White, Transition);
            // While transitioning off, the map keeps full colour and stays in place. The fade and
            // the drop-in offset apply only at other times.
            if(State == ScreenState.TransitionOff) {
                fade = Color.White;
            }
            Vector2 center = Helpers.GetScreenCenter();
            // Vertical offset shared by the map sprite, the cities and the plane, so they move in
            // together.
            Vector2 popOffset = Vector2.Zero;
            if(State != ScreenState.TransitionOff) {
                popOffset.Y += Helpers.PopLerp(-400, 50, 0, Transition);
            }
            Helpers.Draw(Sprites.map.mainmap, center + popOffset, fade, 0, 1);
            DrawBorders();
            for(int i = 0; i < waterSparklers.Length; i++) {
                // Sparklers are advanced here, so their particle timing follows draw calls.
                waterSparklers[i].Update(elapsedTime);
            }
            birdManager.Draw(elapsedTime);
            Assets.particleManager.Draw(elapsedTime);
            for(int i=0;i<cities.Length;i++) {
                cities[i].Draw(elapsedTime,popOffset,Transition);
            }

            // Shadow pass: the plane sprite drawn 50 pixels lower in translucent black at 1.1
            // scale, beneath the tinted plane drawn next.
            Helpers.Draw(Sprites.map.tinyplane, playerPos + popOffset + new Vector2(0, 50), new Color(0,0,0,64), playerAngle, 1.1f);
            Helpers.Draw(Sprites.map.tinyplane, playerPos + popOffset, Helpers.GetPlayerColor(0), playerAngle, 1f);
            for(int r = 0; r < regions.Length; r++) {
                regions[r].Draw();
            }

            if(Helpers.IsDemo) {
                Vector2 mainMapSize = new Vector2(Sprites.map.mainmap.rectangle.Width, Sprites.map.mainmap.rectangle.Height);
                Vector2 screenCenter = Helpers.GetScreenCenter();
                // Demo builds show a pulsing trial badge near the map's top-left corner.
                Vector2 trialVersionPos = screenCenter + new Vector2(mainMapSize.X * -0.5f, mainMapSize.Y * -0.5f) + new Vector2(70, 110);
                trialVersionPos.Y += Helpers.Pulse(2, 5);
                float scale = 0.3f + Helpers.Pulse(0.05f, TRAVELTIME);
                Helpers.Draw(Sprites.menu.trialversion, trialVersionPos, Helpers.fadeColor(Constants.TRIALCOLOR, Transition), 0f, scale);
            }
            // When leaving, a white fill is laid over everything. It blends from opaque white at
            // Transition 0 to transparent at Transition 1.
            if(Transition < 1 && State == ScreenState.TransitionOff) {
                Color fadeC = Helpers.Lerp(Color.White, new Color(255, 255, 255, 0), Transition);
                Helpers.DrawFill(fadeC);
            }
        }

        private void DrawBorders() {
            for(int i=0;i<borderList.Count;i++) {
                borderList[i].Draw();
            }
        }
    }

    /// <summary>
    /// Emits water spark particles at random intervals around a fixed map-local point.
    /// </summary>
    class WaterSparkler {
        private const float MINSPARKLETIME = 0.05f;
        private const float MAXSPARKLETIME = 0.4f;
        public int radius;
        public Vector2 position;
        public float timer;

        public WaterSparkler(Vector2 pos, int rad) {
            radius = rad;
            position = pos;
        }

        public void Update(float elapsedTime) {
            // The timer counts down. Each time it runs out it resets to a random 0.05 to 0.4
            // seconds and one spark is emitted, so a large elapsed time still yields only one
            // spark per call.
            timer-=elapsedTime;
            if(timer > 0) {
                return;
            }
            timer = Helpers.RandFloat(MINSPARKLETIME, MAXSPARKLETIME);
            Vector2 screenCenter = Helpers.GetScreenCenter();
            // Subtracting half the map size from the screen centre gives the map's top-left
            // corner, which turns the map-local position into screen space.
            screenCenter.X -= (Sprites.map.mainmap.rectangle.Width / 2);
            screenCenter.Y -= (Sprites.map.mainmap.rectangle.Height / 2);
            Assets.particleManager.AddWaterSpark(position+screenCenter, radius);
        }
    }

    /// <summary>
    /// A named rectangle of the map whose name is drawn near the bottom of the screen while
    /// transition is above zero.
    /// </summary>
    class RegionObject {
        public Rectangle rect;
        public string name;
        public float transition;
        public RegionObject(Rectangle Rect, string Name) {
            rect = Rect;
            name = Name;
        }

        /// <summary>
        /// Top-left screen corner of the centred main map, used to move map-local rectangles into
        /// screen space.
        /// </summary>
        private Vector2 GetCorner() {
            Vector2 mainMapSize = new Vector2(Sprites.map.mainmap.rectangle.Width, Sprites.map.mainmap.rectangle.Height);
            Vector2 screenCenter = Helpers.GetScreenCenter();
            return screenCenter + new Vector2(mainMapSize.X * -0.5f, mainMapSize.Y * -0.5f);
        }

        public void Update(float elapsedTime, InputManager inputManager) {
            Vector2 corner = GetCorner();
            Rectangle mapCoords = rect;
            mapCoords.X += (int)corner.X;
            mapCoords.Y += (int)corner.Y;
        }

        public void Draw() {
            if(transition <= 0) {
                return;
            }
            Vector2 center = Helpers.GetScreenCenter();
            Vector2 textPos = center + new Vector2(0, 260);
            textPos.Y += Helpers.Pulse(8, 6);
            textPos.X += Helpers.Pulse(5, 3);
            // Text colour, outline and scale all follow transition, so the label grows from 0.5 to
            // the normal font size as it fades in.
            Color textColor = Helpers.fadeColor(Constants.UI_ACTIVEHOVER, transition);
            Color outlineColor = Helpers.fadeColor(new Color(0, 0, 0, 128), transition);
            float scale = Helpers.Lerp(0.5f, Constants.FONTSIZE, transition);
            Helpers.DrawStringOutline(Assets.serif, name, textPos, textColor, outlineColor, 0, TextAlign.CenterCenter, scale);
        }
    }

    /// <summary>
    /// One border sprite whose drawn position is shifted each frame by Pulse on both axes, using
    /// its own sway amplitude and speed.
    /// </summary>
    class BorderObject {
        public SpriteData spriteData;
        public Vector2 position;
        public float angle;
        public Color color;
        public float swayX, swayXSpeed;
        public float swayY, swayYSpeed;

        public void Draw() {
            Vector2 finalPos = position;
            finalPos.X += Helpers.Pulse(swayX, swayXSpeed);
            finalPos.Y += Helpers.Pulse(swayY, swayYSpeed);
            Helpers.Draw(spriteData, finalPos, color, angle, 1f);
        }
    }

    /// <summary>
    /// A city marker that animates its own flagpole, flag and selection highlight. The screen
    /// drives it through SetDone, UpdateFlagFanfare, UpdateAvailableFanfare and UpdateInput.
    /// </summary>
    class MapCity {
        enum MapCityState {
            hidden,
            flagpoleFanfare,
            flagRaising,
            flagFanfare,
            flagDone,
            available,
            clicked,
        }
        private Vector2 position;
        public Vector2 Position {get {return position;}}
        /// <summary>
        /// Each transition is 0 to 1 animation progress. Reaching 1 changes state, and the values
        /// are also used for draw scales and fades.
        /// </summary>
        private float flagpoleTransition;
        private float flagTransition;
        private float availableTransition;
        private float selectionTransition;
        private float sequenceTimer;
        private MapCityState state;
        private Rectangle boundary;
        private int diameter = 150;
        private float sparkTimer;

        public MapCity(Vector2 pos) {
            Vector2 center = Helpers.GetScreenCenter();
            Vector2 offset = Vector2.Zero;
            offset.X = center.X - (Sprites.map.mainmap.rectangle.Width / 2);
            offset.Y = center.Y - (Sprites.map.mainmap.rectangle.Height / 2);
            // The stored position is in screen space: the map-local point plus the top-left corner
            // of the centred map. The boundary is a 150-pixel square centred on it.
            position = pos+offset;
            boundary = new Rectangle((int)position.X - (diameter / 2), (int)position.Y - (diameter / 2), diameter, diameter);
        }

        public void SetDone() {
            // A finished city skips the whole fanfare and shows its pole and flag fully.
            // UpdateFlagFanfare returns false for this state.
            state = MapCityState.flagDone;
            flagpoleTransition = 1;
            flagTransition = 1;
        }

        public bool UpdateInput(float elapsedTime, InputManager inputManager) {
            if(state == MapCityState.clicked) {
                // After a pick, input is ignored and the selection and available highlights shrink
                // toward zero, clamped to the 0 to 1 range.
                selectionTransition = Helpers.Clamp(selectionTransition - Helpers.GetDelta(elapsedTime, 0.1f),0f,1f);
                availableTransition = Helpers.Clamp(availableTransition - Helpers.GetDelta(elapsedTime, 0.2f), 0, 1);
                return false;
            }
            if(state != MapCityState.available) {
                return false;
            }
            // Any player pressing A, B or Start picks the city, and the loop stops at the first
            // such press.
            for(int p=0;p<Constants.MAXPLAYERS;p++) {
                if(inputManager.PressA(p) || inputManager.PressB(p) || inputManager.PressStart(p)) {
                    FlyToCity();
                    return true;
                }
            }
            return false;
        }

        private void FlyToCity() {
            Assets.particleManager.AddGoodieGet(position);
            Helpers.PlaySound(Assets.sound.jet);
            state = MapCityState.clicked;
        }

        public void UpdateAvailableFanfare(float elapsedTime) {
            if(state != MapCityState.available) {
                // Forces the city to be selectable whatever its previous state, and grows the
                // highlight that Draw shows once it is above zero.
                state = MapCityState.available;
            }
            availableTransition = Helpers.GetDelta(elapsedTime, 0.5f, availableTransition);
        }

        public bool UpdateFlagFanfare(float elapsedTime) {
            // The steps run in order: the pole grows, then smoke appears and the flag rises, then
            // a short hold ends with a trumpet. Every call before the end returns true, and the
            // call that finishes the hold returns false.
            if(state == MapCityState.hidden) {
                Helpers.PlaySound(Assets.sound.marimba);
                state = MapCityState.flagpoleFanfare;
            }
            if(state == MapCityState.flagpoleFanfare) {
                flagpoleTransition = Helpers.GetDelta(elapsedTime, 0.45f, flagpoleTransition);
                if(flagpoleTransition >= 1) {
                    Assets.particleManager.AddWallSmoke(position);
                    state = MapCityState.flagRaising;
                    Helpers.PlaySound(Assets.sound.slidewhistle);
                }
                return true;
            }
            if(state == MapCityState.flagRaising) {
                flagTransition = Helpers.GetDelta(elapsedTime, 0.9f, flagTransition);
                if(flagTransition >= 1) {
                    state = MapCityState.flagFanfare;
                    sequenceTimer = 0;
                }
                return true;
            }
            if(state == MapCityState.flagFanfare) {
                sequenceTimer = Helpers.GetDelta(elapsedTime, 0.4f, sequenceTimer);
                if(sequenceTimer >= 1) {
                    Helpers.PlaySound(Assets.sound.trumpet);
                    return false;
                }
                return true;
            }
            return false;
        }

        public void Update(float elapsedTime, InputManager inputManager) {

        }

        public void Draw(float elapsedTime, Vector2 offset, float screenTransition) {
            Color fade = Helpers.fadeColor(Color.White, screenTransition);
            // A small oscillating angle shared by pole and flag, so they sway together.
            float flagWiggle = Helpers.Pulse(0.1f, 5);
            sparkTimer-=elapsedTime;
            // A selectable city sprays hover sparks every 0.1 seconds.
            if(state == MapCityState.available && sparkTimer <= 0) {
                sparkTimer = 0.1f;
                Assets.particleManager.AddMapHoverSparks(position+offset);
            }
            if(availableTransition > 0) {
                float popTransition = Helpers.PopLerp(0, 1.9f, 1.3f, availableTransition);
                popTransition += Helpers.Pulse(0.05f, 9f);
                Color innerC = new Color(255, 245, 180, (int)(128 + Helpers.Pulse(32, 4)));
                Vector2 arrowPos = position + new Vector2(0, -60);
                arrowPos.Y += Helpers.Pulse(16, 9);
                Color arrowColor = new Color(255, 250, 0);
                float popTransition2 = Helpers.PopLerp(0, 1.8f, 1, availableTransition);
                float arrowRot = 0;
                Color glowColor = Helpers.fadeColor(new Color(255, 230, 0), availableTransition);
                // Once selected, the inner glow brightens and the donut and button scale up,
                // weighted by selectionTransition.
                if(selectionTransition > 0) {
                    innerC = Helpers.Lerp(innerC, new Color(255, 250, 190), selectionTransition);
                    popTransition = Helpers.Lerp(popTransition, 2f, selectionTransition);
                    popTransition += Helpers.Pulse(0.1f, 12);
                    popTransition2 = Helpers.Lerp(popTransition2, popTransition2 + 0.3f, selectionTransition);
                }
                innerC = Helpers.fadeColor(innerC, screenTransition);
                arrowColor = Helpers.fadeColor(arrowColor, screenTransition);
                Helpers.Draw(Sprites.particles.lightDonut, position, innerC, 0, popTransition);
                Helpers.Draw(Sprites.particles.glow128, arrowPos, glowColor, Helpers.worldTime* 0.5f, 0.8f);
                Helpers.Draw(Sprites.particles.glow128, arrowPos, glowColor, Helpers.worldTime * -0.5f, 0.8f);
                Color buttonColor = Helpers.fadeColor(Color.White, 1f);
                Helpers.Draw(Sprites.keyboard.buttonA, arrowPos, buttonColor, arrowRot, popTransition2);
            }
            // Without pole progress, neither pole nor flag is drawn. Without flag progress, only
            // the flag is skipped.
            if(flagpoleTransition <= 0) {
                return;
            }
            float polePop = Helpers.PopLerp(0, 1.6f, 1, flagpoleTransition);
            Helpers.Draw(Sprites.map.flagpole, position + offset, fade, flagWiggle, polePop,TextAlign.CenterBottom);
            if(flagTransition <= 0) {
                return;
            }
            // The flag reaches full scale at a fifth of its raise. At flagTransition 0.1, for
            // example, the scale is 0.5 and the flag has moved 5 of its 50 pixels along the sway
            // angle.
            float flagPop = Helpers.Lerp(0, 1, Math.Min(1, flagTransition * 5));
            Vector2 flagEnd = position + offset;
            float distFromCenter = Helpers.Lerp(0, 50, flagTransition);
            flagEnd.Y += (float)Math.Sin(flagWiggle-1.57f) * distFromCenter;
            flagEnd.X += (float)Math.Cos(flagWiggle + 1.57f) * distFromCenter;
            Color flagColor = Helpers.fadeColor(new Color(255, 130, 0), screenTransition);
            Helpers.Draw(Sprites.map.flag, flagEnd, flagColor, flagWiggle, flagPop,TextAlign.leftCenter);
        }
    }
}
