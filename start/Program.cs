using System;
using System.Globalization;

// The console start: plays the game on the engine stand-in, one typed line a swipe.
Host host = new Host("src/Cards/main.tsv", "src/Cards/contextual.tsv", "src/Art", opened => Console.WriteLine(opened.Screen()));
string line;
while ((line = Console.ReadLine()) != null)
{
    if (!float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out float travel))
    {
        Console.WriteLine("Type the mouse's horizontal travel in pixels, negative to the left (more than 40 either way confirms).");
        continue;
    }
    host.Press(travel);
    Console.WriteLine(host.Screen());
    if (!host.Release()) Console.WriteLine(host.Screen());
}
