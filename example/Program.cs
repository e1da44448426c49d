// Does the Silverlight plug-in's part: creates App, starts it, types each line of standard input
// into it, and prints the screen after the start and after each line.
using System;
using AutoCompleteTextBox;
using Silverlight;

PlugIn plugIn = new PlugIn(new App());
Console.WriteLine(plugIn.Screen());
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
    plugIn.Input(line);
    Console.WriteLine(plugIn.Screen());
}
