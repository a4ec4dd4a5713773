// The start: builds the scenes, loads the menu and runs the typed commands, one a line, until
// "quit" or the end of the input.
using System;
using System.Globalization;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var host = new Host();
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    host.Run(line);
}
