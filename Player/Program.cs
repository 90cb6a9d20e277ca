// The phone: starts the game, then reads the player's commands from standard input and prints what the screen shows.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Game game = new Game();
        Console.WriteLine(game.Show());
        string line;
        while (!game.Quitted && (line = Console.ReadLine()) != null)
        {
            string output = game.Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        if (!game.Quitted)
        {
            game.Quit();
        }
    }
}
