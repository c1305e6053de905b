/*
 * Plays whole jobs of the cook through the game's scenes. Each test loads a scene and drives it
 * with Program.Run and Play's helpers. It then checks the printed sound lines and private fields,
 * which it reads by reflection. Tests that need ingredients call WaitForSpawners first, because a
 * spawner presents nothing until its search has run on the clock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using ValsaTia;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test a job of the game, played through the example's scenes.
    /// </summary>
    public class JobTests : Play
    {
        [Fact]
        public void HoldingAKeyWalksOneWayAtTwoUnitsASecond()
        {
            Load("Gameplay");
            Transform cook = Cook.transform;

            // Half a second of D moves x by 1, so the cook walks 2 units a second, and
            // localScale.x becomes -1 while walking right.
            Program.Run(0.5f, KeyCode.D);
            Assert.Equal(1, cook.position.x, 3);
            Assert.Equal(-1, cook.localScale.x);
            Program.Run(0.5f, KeyCode.D);
            Assert.Equal(2, cook.position.x, 3);
            Assert.Equal(-1, cook.localScale.x);

            // With W and D held together, only y moves, from 0 to 1, while x stays at 2.
            Program.Run(0.5f, KeyCode.W, KeyCode.D);
            Assert.Equal(2, cook.position.x, 3);
            Assert.Equal(1, cook.position.y, 3);
        }

        [Fact]
        public void JBesideASpawnerTakesTheIngredientItPresents()
        {
            Load("Gameplay");
            var spawner = Find<IngredientSpawner>("Tomato Spawner");
            // Nothing has been presented before WaitForSpawners, so J beside the spawner leaves
            // the hand empty; a Unity object's bool is false when it is null or destroyed.
            Program.Run(0.5f, KeyCode.D);
            Program.Run(0, KeyCode.J);
            Assert.False(Hand);

            WaitForSpawners();
            var presented = (Ingredient)Private(spawner, "_ingredient");
            Assert.True(presented);
            Assert.Contains("Sound: IngredientReady", this.Printed());

            Assert.Contains("Sound: PickUp", this.Press(KeyCode.J));
            Assert.Same(presented, Hand);
            Assert.Same(Cook.transform, presented.transform.parent);
            // After the pick-up, the spawner's CountdownTimer is running again.
            Assert.True(spawner.GetComponent<CountdownTimer>().IsRunning);
        }

        [Fact]
        public void ThreeFillingsAndThenTheTopBunCompleteABurger()
        {
            // Walks to a station with an ingredient in hand and checks that J at the builder plays
            // Bad and keeps the same ingredient. K then throws it away, so the next Visit starts
            // empty-handed.
            void Refused(KeyCode way)
            {
                Visit(way);
                Ingredient held = Hand;
                Assert.True(held);
                Assert.Contains("Sound: Bad", this.Press(KeyCode.J));
                Assert.Same(held, Hand);
                Program.Run(0, KeyCode.K);
            }

            Load("Gameplay");
            WaitForSpawners();
            // The top bun can't go first: the builder refuses it on an empty burger.
            Refused(KeyCode.S);
            foreach (KeyCode way in new[] { KeyCode.D, KeyCode.A, KeyCode.W })
            {
                Visit(way);
                Assert.Contains("Sound: PutDown", this.Press(KeyCode.J));
            }
            // Each spawner presents one ingredient per search, so the code waits again before
            // fetching a second tomato, which is refused as a fourth filling.
            WaitForSpawners();
            Refused(KeyCode.D);
            Visit(KeyCode.S);
            Assert.Contains("Sound: PutDown", this.Press(KeyCode.J));

            Burger burger = BuilderBurger;
            Assert.Equal(new[] { "Tomato", "Lettuce", "Blue Cheese", "Top Bun" }, burger.IngredientDefinitions.Select(d => d.name));
            var stack = (Transform)Private(burger, "_stack");
            float origin = ((Transform)Private(burger, "_stackOrigin")).position.y;
            // The pieces are spaced 0.66 apart above _stackOrigin, which gives 0, 0.66, 1.32 and
            // 1.98 for four pieces, rounded to three places.
            Assert.Equal(new[] { 0, 0.66, 1.32, 1.98 }, stack.Cast<Transform>().Select(piece => System.Math.Round(piece.position.y - origin, 3)));
            // Once the top bun is on, even a lettuce is refused and the count stays at 4.
            Refused(KeyCode.A);
            Assert.Equal(4, burger.IngredientDefinitions.Count);
        }

        [Fact]
        public void JAtTheBuilderTakesOnlyACompleteBurger()
        {
            Load("Gameplay");
            Burger burger = BuilderBurger;
            // J at a builder with an empty burger plays Bad, and the cook holds no burger.
            Assert.Contains("Sound: Bad", this.Press(KeyCode.J));
            Assert.Null(HeldBurger);

            WaitForSpawners();
            BuildBurger();
            Assert.Contains("Sound: PickUp", this.Press(KeyCode.J));
            // Taking the burger parents it to the cook, and the builder gets a new, empty burger
            // at y 0.3.
            Assert.Same(burger, HeldBurger);
            Assert.Same(Cook.transform, burger.transform.parent);
            Assert.NotSame(burger, BuilderBurger);
            Assert.Empty(BuilderBurger.IngredientDefinitions);
            Assert.Equal(0.3f, BuilderBurger.transform.position.y, 3);
        }

        [Fact]
        public void AServedBurgerWithEveryWantedColourScores()
        {
            Load("Gameplay");
            // The colour names map to their spawners' keys. The colour Order 1 wants first is left
            // out, so the burger built from the other two, plus the top bun, lacks it.
            var ways = new Dictionary<string, KeyCode> { ["red"] = KeyCode.D, ["green"] = KeyCode.A, ["blue"] = KeyCode.W };
            string missing = ((List<ColorDefinition>)Private(Find<Order>("Order 1"), "_colors"))[0].name;
            KeyCode[] others = ways.Where(way => way.Key != missing).Select(way => way.Value).ToArray();
            WaitForSpawners();
            Place(others[0]);
            Place(others[1]);
            WaitForSpawners();
            Place(others[0]);
            Place(KeyCode.S);
            Program.Run(0, KeyCode.J);
            Burger wrong = HeldBurger;
            Assert.True(wrong);
            // Order 1 is one second's walk right of the builder; a burger missing a wanted colour
            // plays Bad and stays in hand.
            Program.Run(1, KeyCode.D);
            Assert.Contains("Sound: Bad", this.Press(KeyCode.J));
            Assert.Same(wrong, HeldBurger);
            // With no ingredient in hand, K throws away the burger before the cook walks back.
            Program.Run(0, KeyCode.K);
            Program.Run(1, KeyCode.A);

            WaitForSpawners();
            BuildBurger();
            Program.Run(0, KeyCode.J);
            Burger right = HeldBurger;
            Program.Run(1, KeyCode.D);
            // A full burger holds all three colours, so the order takes it, destroys it and the
            // score label reads 1/15.
            Assert.Contains("Sound: OrderOutGood", this.Press(KeyCode.J));
            Assert.False(right);
            Assert.Equal("1/15", Find<TMPro.TextMeshProUGUI>("Score Label").text);
        }

        [Fact]
        public void KThrowsAwayTheIngredientBeforeTheBurger()
        {
            Load("Gameplay");
            // With nothing in hand, K plays Bad.
            Assert.Contains("Sound: Bad", this.Press(KeyCode.K));
            WaitForSpawners();
            BuildBurger();
            Program.Run(0, KeyCode.J);
            Burger burger = HeldBurger;
            WaitForSpawners();
            Visit(KeyCode.D);
            Ingredient ingredient = Hand;
            Assert.True(ingredient);

            // The first K destroys only the held ingredient, and the second destroys the burger.
            Program.Run(0, KeyCode.K);
            Assert.False(ingredient);
            Assert.True(burger);
            Program.Run(0, KeyCode.K);
            Assert.False(burger);
            Assert.Null(HeldBurger);
        }

        [Fact]
        public void AnOrderShowsItsColoursAndItsTimeRunningOut()
        {
            Load("Gameplay");
            var order = Find<Order>("Order 1");
            var gameColors = ((GameColors)Private(order, "_gameColors")).Colors.Select(c => c.Color);
            var indicators = (List<IngredientIndicator>)Private(order, "_indicators");
            Assert.Equal(3, indicators.Count);
            // Each of the three indicators is tinted with one of the game's colours.
            Assert.All(indicators, i => Assert.Contains(i.GetComponent<SpriteRenderer>().color, gameColors));

            // The progress bar is itself a private field, so two reflection reads reach its _fill,
            // whose x scale shows the time left.
            var fill = (Transform)Private(Private(order, "_progressBar"), "_fill");
            float before = fill.localScale.x;
            Assert.InRange(before, 0.9f, 1f);
            // The order's time follows the real clock: a 300 ms sleep and a zero-length frame
            // shrink the fill by at least 0.02, though not below 0.6.
            Thread.Sleep(300);
            Program.Run(0);
            Assert.InRange(fill.localScale.x, 0.6f, before - 0.02f);
        }

        [Fact]
        public void EachOrderRunningOutLightsAStrikeAndTheThirdEndsTheGame()
        {
            Load("Gameplay");
            GameObject[] lights = Enumerable.Range(1, 3).Select(i => Engine.Objects.First(o => o.name == "Strike " + i)).ToArray();
            Assert.All(lights, light => Assert.False(light.activeSelf));
            GameObject third = Find<Order>("Order 3").gameObject;
            // Order 3 is off, so during the ten-second wait only Orders 1 and 2 run out, which
            // lights two strikes and keeps the game in Gameplay.
            third.SetActive(false);

            Thread.Sleep(10100);
            Program.Run(0);
            Assert.Equal(new[] { true, true, false }, lights.Select(light => light.activeSelf));
            Assert.Equal("Gameplay", Engine.Scene);

            // Once Order 3 is enabled, it runs out on the next frame, and the third strike loads
            // Game Over.
            third.SetActive(true);
            Program.Run(0);
            Assert.True(lights[2].activeSelf);
            Assert.Equal("Game Over", Engine.Scene);
        }

        [Fact]
        public void TheMenuLeadsThroughTheTutorialToPlayAndGameOverBackToTheMenu()
        {
            Load("Main Menu");
            Scenes.Button();
            Program.Run(0);
            Assert.Equal("Tutorial", Engine.Scene);
            // The tutorial stays up through 4.9 seconds of play and hands over to Gameplay by 5.1.
            Program.Run(4.9f);
            Assert.Equal("Tutorial", Engine.Scene);
            Program.Run(0.2f);
            Assert.Equal("Gameplay", Engine.Scene);

            Load("Game Over");
            Scenes.Button();
            Program.Run(0);
            Assert.Equal("Main Menu", Engine.Scene);
        }

        [Fact]
        public void AnUnregisteredEffectWarnsAndAnEmptyNamePlaysNothing()
        {
            Load("Gameplay");
            // Clears what the load printed, so that only the three Play calls are compared.
            this.Printed();
            Singleton<SoundEffectsPlayer>.Instance.Play("Missing");
            Singleton<SoundEffectsPlayer>.Instance.Play(" ");
            Singleton<SoundEffectsPlayer>.Instance.Play("Bad");
            // The unknown name prints a warning, the blank name prints nothing and Bad prints its
            // sound line.
            Assert.Equal(new[] { "Warning: Effect Missing was not registered with sound effects player", "Sound: Bad" }, this.Printed().Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void ReturnStacksTheDebugIngredientOnceOneIsSet()
        {
            Load("Gameplay");
            Burger burger = BuilderBurger;
            // With no _debugIngredient set, Return adds nothing.
            Program.Run(0, KeyCode.Return);
            Assert.Empty(burger.IngredientDefinitions);

            // Once the field is set through Scenes.Set, Return adds one tomato to the definitions
            // and one piece to _stack.
            Scenes.Set(burger, ("_debugIngredient", Definition("Tomato")));
            Program.Run(0, KeyCode.Return);
            Assert.Equal(new[] { Definition("Tomato") }, burger.IngredientDefinitions);
            Assert.Single((Transform)Private(burger, "_stack"));
        }
    }
}
