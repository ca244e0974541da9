// A plain stand-in for the parts of RimWorld and Unity that the mod calls; it writes to the console what the game would show.
using System;
using System.Collections.Generic;
using System.Linq;
using Verse;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
	}
}

namespace Verse
{
	public class StaticConstructorOnStartup : Attribute
	{
	}

	public class Def
	{
		public string defName;
	}

	public struct IntVec3
	{
	}

	public struct TargetInfo
	{
		public TargetInfo(IntVec3 cell, Map map, bool allowNullMap)
		{
		}
	}

	public class Map
	{
		public bool IsPlayerHome = true;
		public ListerBuildings listerBuildings = new ListerBuildings();
	}

	public class ListerBuildings
	{
		public List<Building> allBuildingsColonist = new List<Building>();
	}

	public class Thing
	{
		public Def def;
		public IntVec3 Position;
		public bool Destroyed;
		public RimWorld.CompPower PowerComp;

		public T GetComp<T>() where T : class => PowerComp as T;

		public T TryGetComp<T>() where T : class => GetComp<T>();

		/// <summary>
		/// This stub only prints the amount, whereas RimWorld actually applies the damage to the
		/// thing.
		/// </summary>
		public void TakeDamage(DamageInfo dinfo) => Console.WriteLine("Damage " + dinfo.Amount);
	}

	public class Building : Thing
	{
	}

	public class DamageInfo
	{
		public enum SourceCategory { ThingOrUnknown }

		public float Amount;

		public DamageInfo(Def def, float amount, params object[] rest)
		{
			Amount = amount;
		}
	}

	public static class GenExplosion
	{
		/// <summary>
		/// This stub only prints the damage type and radius, whereas RimWorld spawns a real
		/// explosion on the map.
		/// </summary>
		public static void DoExplosion(IntVec3 center, Map map, float radius, Def damType, params object[] rest) => Console.WriteLine("Explosion " + damType.defName + " " + radius.ToString("F1"));
	}

	public class LetterStack
	{
		public void ReceiveLetter(string label, string text, params object[] rest) => Console.WriteLine(label + ": " + text);
	}

	public static class Find
	{
		public static LetterStack LetterStack = new LetterStack();
	}

	public static class GenCollection
	{
		static Random random = new Random();

		public static T RandomElement<T>(this IEnumerable<T> source) => source.ElementAt(random.Next(source.Count()));

		/// <summary>
		/// This stub joins the key and its arguments with spaces, whereas RimWorld looks up the
		/// key's translated text.
		/// </summary>
		public static string Translate(this string key, params object[] args) => string.Join(" ", args.Prepend(key));
	}
}

namespace RimWorld
{
	public static class ThingDefOf
	{
		public static Def PowerConduit = new Def();
	}

	public static class DamageDefOf
	{
		public static Def Flame = new Def { defName = "Flame" }, Bomb = new Def { defName = "Bomb" };
	}

	public static class LetterDefOf
	{
		public static Def BadNonUrgent;
	}

	public class IncidentParms
	{
		public object target;
	}

	public class CompPower
	{
		public Thing parent;
		public PowerNet PowerNet;
	}

	public class CompPowerBattery : CompPower
	{
		public float StoredEnergy;

		public void DrawPower(float amount) => StoredEnergy -= amount;
	}

	public class PowerNet
	{
		public List<CompPower> transmitters;
		public List<CompPowerBattery> batteryComps;

		public PowerNet(Map map, params CompPower[] comps)
		{
			transmitters = comps.ToList();
			batteryComps = comps.OfType<CompPowerBattery>().ToList();
			foreach (CompPower comp in comps)
			{
				Building building = new Building { PowerComp = comp, def = comp is CompPowerBattery ? null : ThingDefOf.PowerConduit };
				comp.parent = building;
				comp.PowerNet = this;
				map.listerBuildings.allBuildingsColonist.Add(building);
			}
		}
	}

	public class IncidentWorker_ShortCircuit
	{
		public virtual bool TryExecute(IncidentParms parms) => false;
	}

	public class Alert_NeedBatteries
	{
		public virtual bool NeedBatteries(Map map) => true;
	}
}
