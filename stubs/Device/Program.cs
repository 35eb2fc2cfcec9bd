// The start, a stand-in for the device: launches the app on the phone, plays each action given and
// prints the screen after the launch and after each action.
// Usage: dotnet run --project stubs/Device -- [--offline] ACTION...
using System;
using System.Linq;
using System.Reflection;
using Android;

var phone = new Phone(Assembly.Load("RalteNorAndroid"), args.Contains("--offline"));
Console.Write(phone.Screen());
foreach (var action in args.Where(a => a != "--offline"))
{
    Console.Write("\n> " + action + "\n" + phone.Do(action));
}
