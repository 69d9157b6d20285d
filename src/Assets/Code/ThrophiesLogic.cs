using System.Collections.Generic;
using System.Linq;
using Crusher.Core;

namespace Assets.Code
{
    /// <summary>The items that the recipes need, each once: the ones a refine box may drop.</summary>
    public class ThrophiesLogic
    {
        private readonly List<Recipe> recipes;

        public ThrophiesLogic(List<Recipe> recipes)
        {
            this.recipes = recipes;
        }

        public List<Item> GenerateDroppableItems()
        {
            return recipes.SelectMany(recipe => recipe.items).Distinct().ToList();
        }
    }
}
