/*
 * Checks single rules on their own: how Order.TakeBurger matches wanted colours, how
 * CountdownTimer repeats or stops, and how Singleton finds or creates an instance.
 */
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using ValsaTia;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests : Play
    {
        [Fact]
        public void AnOrderWantsEachColourOnceAndCountsTheTopBun()
        {
            Load("Gameplay");
            Order order = Find<Order>("Order 1");
            Burger burger = BuilderBurger;
            IngredientDefinition tomato = Definition("Tomato"), lettuce = Definition("Lettuce"), cheese = Definition("Blue Cheese"), bun = Definition("Top Bun");

            // Replaces the order's wanted colours and the builder burger's pieces, then asks the
            // order to take that burger.
            bool Takes(ColorDefinition[] wanted, params IngredientDefinition[] pieces)
            {
                Scenes.Set(order, ("_colors", wanted.ToList()));
                burger.IngredientDefinitions.Clear();
                burger.IngredientDefinitions.AddRange(pieces);
                return order.TakeBurger(burger);
            }

            // A colour wanted twice counts once, and an extra lettuce doesn't stop the match.
            Assert.True(Takes(new[] { tomato.Color, tomato.Color, cheese.Color }, tomato, cheese, lettuce));
            // The top bun's colour is wanted like any filling, so the same order fails without the
            // bun.
            Assert.True(Takes(new[] { bun.Color, tomato.Color }, tomato, lettuce, cheese, bun));
            Assert.False(Takes(new[] { bun.Color, tomato.Color }, tomato, lettuce, cheese));
        }

        [Fact]
        public void ARepeatingTimerFiresAgainAndAOneShotStopsAtZero()
        {
            Load("Main Menu");
            var timer = new GameObject("Timer").AddComponent<CountdownTimer>();
            int fired = 0;
            timer.OnTimeUp += () => fired++;

            // In repeating mode, each 60 ms sleep past the 50 ms timer fires the event once and
            // the timer keeps running.
            timer.StartTimer(0.05f, true);
            for (int i = 1; i <= 2; i++)
            {
                Thread.Sleep(60);
                Program.Run(0);
                Assert.Equal(i, fired);
                Assert.True(timer.IsRunning);
            }

            // Restarted without the repeat flag, the timer fires a third time, then stops at 0
            // percent.
            timer.StartTimer(0.05f);
            Thread.Sleep(60);
            Program.Run(0);
            Assert.Equal(3, fired);
            Assert.False(timer.IsRunning);
            Assert.Equal(0, timer.CurrentPercent);
        }

        [Fact]
        public void SingletonReturnsThePlacedInstanceOrCreatesOne()
        {
            Load("Main Menu");
            Assert.Same(Find<SceneLoader>("Scene Loader"), Singleton<SceneLoader>.Instance);

            // Tutorial has no SceneLoader placed in it, so Instance creates one on a new object
            // named after the type plus " Singleton".
            Load("Tutorial");
            SceneLoader created = Singleton<SceneLoader>.Instance;
            Assert.True(created);
            Assert.Equal("SceneLoader Singleton", created.gameObject.name);
        }
    }
}
