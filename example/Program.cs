// The game's part of a run: starts the mod and calls what it patches.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using RimWorld;
using Verse;

static class Program
{
	static void Main(string[] args)
	{
		// Runs the static constructor of SSDetours.HarmonyPatches first, so its setup happens
		// before the calls below.
		RuntimeHelpers.RunClassConstructor(typeof(SSDetours.HarmonyPatches).TypeHandle);
		Map map = new Map();
		// Each argument becomes a battery holding that much energy, followed by one non-battery
		// comp; "100 50" gives batteries at 100 and 50.
		PowerNet net = new PowerNet(map, args.Select(charge => new CompPowerBattery { StoredEnergy = float.Parse(charge) }).Append(new CompPower()).ToArray());
		Console.WriteLine("Need batteries: " + new Alert_NeedBatteries().NeedBatteries(map));
		Console.WriteLine("Short circuit: " + new IncidentWorker_ShortCircuit().TryExecute(new IncidentParms { target = map }));
		Console.WriteLine("Charge left: " + string.Join(" ", net.batteryComps.Select(battery => battery.StoredEnergy)));
	}
}
