using System;

// The host: builds the scenes and reads typed commands, one a line, printing the screen after each.
Host.Start();
Console.WriteLine(Host.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    if (!Host.Command(line, out string answer)) break;
    if (answer != null) Console.WriteLine(answer);
    Console.WriteLine(Host.Screen());
}
