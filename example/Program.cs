using System;

namespace Example
{
    /// <summary>The start: builds the scene, then runs one command a line until quit or the end of input.</summary>
    public static class Program
    {
        public static void Main()
        {
            var game = Game.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!game.Run(line, Console.Out)) return;
            }
            game.Run("quit", Console.Out);
        }
    }
}
