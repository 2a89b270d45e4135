/*
 * Builds the scene, then runs each input line, printing nonempty results.
 */
using System;

Host.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    string output = Host.Do(line);
    if (output.Length > 0)
        Console.WriteLine(output);
}
