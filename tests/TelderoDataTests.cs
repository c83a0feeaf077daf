/*
 * Exercises the recipe data service through a client made from the config. It checks creation and
 * the refusal of a duplicate name, and reading back by name and in the lists. It also checks that
 * updates change known items, and that a failed update or create leaves the stored data as it was.
 */
extern alias teldero;
using System.Linq;
using teldero::MelneTra.TelderoData;
using Xunit;

namespace MelneTra.Tests
{
    [Collection("system")]
    public class TelderoDataTests
    {
        readonly SystemFixture system;

        public TelderoDataTests(SystemFixture system)
        {
            this.system = system;
        }

        [Fact]
        public void KeepsRecipesAndUpdatesOnlyTheirKnownItems()
        {
            ITelderoData telderos = SystemFixture.Client<ITelderoData>();
            TelderoData recipe = new TelderoData
            {
                Name = "mix",
                Description = "first",
                Recipe = new[] { new TelderoItem { WeebitName = "a", CenterX = 1, CenterY = 2 }, new TelderoItem { WeebitName = "b", CenterX = 3, CenterY = 4, IsRotated = true } }
            };
            Assert.True(telderos.NewTeldero(recipe));
            // The same name a second time is refused with false.
            Assert.False(telderos.NewTeldero(recipe));

            TelderoData saved = telderos.GetTeldero("mix");
            Assert.Equal(new[] { "a", "b" }, saved.Recipe.Select(i => i.WeebitName));
            // Each saved item has a positive ID that differs from the other's, and the update
            // below relies on these IDs to match items.
            Assert.Equal(2, saved.Recipe.Select(i => i.ID).Where(id => id > 0).Distinct().Count());
            Assert.Contains(telderos.GetWeebles(), t => t.Name == "mix" && t.Recipe.Length == 2);
            Assert.Contains("mix", telderos.GetTelderoNames());
            Assert.Null(telderos.GetTeldero("none"));

            saved.Description = "second";
            saved.Recipe[1].CenterX = 9;
            Assert.True(telderos.UpdateTeldero(saved));
            Assert.Equal(9, telderos.GetTeldero("mix").Recipe[1].CenterX);
            // A TelderoDataSvc made in the test process, not reached through the client, also
            // returns the updated description.
            Assert.Equal("second", new TelderoDataSvc().GetTeldero("mix").Description);

            // A failed change leaves nothing of itself behind.
            saved.Description = "third";
            // An item ID that is not stored with the recipe makes the update fail, and the
            // description change sent with it is not kept either.
            saved.Recipe[0].ID = 999;
            Assert.False(telderos.UpdateTeldero(saved));
            Assert.Equal("second", telderos.GetTeldero("mix").Description);
            // A recipe with no items is refused, and nothing is stored under its name.
            Assert.False(telderos.NewTeldero(new TelderoData { Name = "bare" }));
            Assert.Null(telderos.GetTeldero("bare"));
            // The tables were built without a file, and built whole.
            Assert.Equal(0, system.Received("TelderoData", m => m.msg.StartsWith("Failed to initialize")));
        }
    }
}
