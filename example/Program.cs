// Plays the Silverlight plug-in's part: starts AFTest, runs about 60 frames a second and takes
// each line of standard input as it comes (see README), printing the screen after each line.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Silverlight;

BlockingCollection<string> lines = new BlockingCollection<string>();
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null) lines.Add(line);
    lines.CompleteAdding();
}) { IsBackground = true }.Start();

Host.Start(new AFTest.App());
while (!lines.IsCompleted)
{
    Host.Frame();
    while (lines.TryTake(out string line))
    {
        Host.Input(line);
        Console.WriteLine(Host.Screen());
    }
    Thread.Sleep(16);
}
Console.WriteLine(Host.Screen());
Host.Exit();
