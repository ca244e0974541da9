/*
 * Harmony patches that change two RimWorld behaviours, applied together when the static
 * constructor runs at startup. When the base short-circuit incident fails, a postfix drains every
 * battery on the power net of a random battery holding over 50 energy. It then explodes a random
 * conduit on that net, with a size grown from the drained total. Another postfix narrows the
 * need-batteries alert using the same battery query.
 */
using HarmonyLib;
using RimWorld;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Verse;


namespace SSDetours
{
	[StaticConstructorOnStartup]
	public static class HarmonyPatches
	{
		static HarmonyPatches()
		{
			new Harmony("melvibex.ssdetours").PatchAll();
		}
	}

	[HarmonyPatch(typeof(IncidentWorker_ShortCircuit))]
	[HarmonyPatch("TryExecute")]
	public static class IncidentWorker_SSShortCircuit
	{
		public static IEnumerable<Building> UsableBatteries(Map map)
		{
			return from Building battery in
					   from Building b in map.listerBuildings.allBuildingsColonist
					   where b.GetComp<CompPowerBattery>() != null
					   select b
			where battery.TryGetComp<CompPowerBattery>().StoredEnergy > 50f
			select battery;
		}


		[HarmonyPriority(Priority.Last)]
		public static void Postfix(IncidentParms parms, IncidentWorker_ShortCircuit __instance, ref bool __result)
		{
			// Only takes over when the original incident could not run; a success is left
			// untouched.
			if (__result) return;
			Map map = (Map)parms.target;

			// Materialized once so the count and the random pick see the same set.
			IEnumerable<Building> batteries = UsableBatteries(map).ToList();

			if (batteries.Count() == 0)
			{
				__result = false;
				return;
			}

			// The conduit is picked from this battery's net, so the blast lands where the energy
			// was drained.
			PowerNet network = batteries.RandomElement().PowerComp.PowerNet;

			IEnumerable<CompPower> transmitters = from transmitter in network.transmitters
												  where transmitter.parent.def == ThingDefOf.PowerConduit
												  select transmitter;

			List<CompPower> list = transmitters.ToList();

			if (list.Count == 0)
			{
				__result = false;
				return;
			}
			float num = 0f;
			// Sums and then empties every battery on the net.
			foreach (CompPowerBattery comp in network.batteryComps)
			{
				num += comp.StoredEnergy;
				comp.DrawPower(comp.StoredEnergy);
			}
			float stored = num;
			StringBuilder stringBuilder = new StringBuilder();
			Thing thing = list.RandomElement().parent;
			if (num > 0f)
			{
				// Example: 400 energy gives 20 × 0.05 = 1.0; the 14.9 cap is reached at about
				// 88,804 energy.
				float radius = Mathf.Sqrt(num) * 0.05f;
				if (radius > 14.9f)
				{
					radius = 14.9f;
				}
				GenExplosion.DoExplosion(thing.Position, map, radius, DamageDefOf.Flame, null, null, null, null, null, 0f, 1, false, null, 0f, 1);
				// A radius over 3.5 needs more than 4,900 energy.
				if (radius > 3.5f)
				{
					GenExplosion.DoExplosion(thing.Position, map, radius * 0.3f, DamageDefOf.Bomb, null, null, null, null, null, 0f, 1, false, null, 0f, 1);
				}
				if (!thing.Destroyed)
				{ thing.TakeDamage(new DamageInfo(DamageDefOf.Bomb, 200, -1f, null, null, null, DamageInfo.SourceCategory.ThingOrUnknown));
				}
				if (num == stored)
				{
					stringBuilder.Append("ShortCircuit".Translate("AnElectricalConduit".Translate(), stored.ToString("F0")));
				}
				// Over 5 needs more than 10,000 energy, and over 8 more than 25,600.
				if (radius > 5f)
				{
					stringBuilder.AppendLine();
					stringBuilder.AppendLine();
					stringBuilder.Append("ShortCircuitWasLarge".Translate());
				}
				if (radius > 8f)
				{
					stringBuilder.AppendLine();
					stringBuilder.AppendLine();
					stringBuilder.Append("ShortCircuitWasHuge".Translate());
				}
			}
			Find.LetterStack.ReceiveLetter("LetterLabelShortCircuit".Translate(), stringBuilder.ToString(), LetterDefOf.BadNonUrgent, new TargetInfo(thing.Position, map, false), null);
			__result = true;
		}
	}



	[HarmonyPatch(typeof(Alert_NeedBatteries))]
	[HarmonyPatch("NeedBatteries")]
	internal static class Patch_NeedBatteries
	{
		public static void Postfix(Map map, ref bool __result)
		{
			if (__result) {
				// Keeps the alert only on home maps that have no battery holding over 50 energy.
				__result = map.IsPlayerHome && IncidentWorker_SSShortCircuit.UsableBatteries(map).ToList().Count == 0;
			}
		}
	}

}
