/*
 * Tracks an energy pool that spends on demand and refills one point per totalRecoverCD of elapsed
 * time, capped at max_energy. Times are compared against stamps taken from Time.time.
 */
using System.Xml;
using UnityEngine;

namespace model
{
	public class EnergyManager
	{
		private float lastEnergyUpdate;
		private int energy;
		private int max_energy;
		private int totalRecoverCD;

		public EnergyManager ()
		{
			lastEnergyUpdate = 0;
			energy = 0;
			max_energy = 0;
			
		}
		/// <summary>
		/// Gets the total recover CD.
		/// </summary>
		/// <returns>The total recover CD.</returns>
		public int getTotalRecoverCD()
		{
			return totalRecoverCD;
		}
		public void recoverEnergy()
		{
			energy = max_energy;
			lastEnergyUpdate = Time.time;
		}
		public int getEnergy()
		{
			return energy;
		}
		public int getMaxEnergy()
		{
			return max_energy;
		}
		public bool useEnergy(int cost)
		{
			if (energy >= cost)
			{
				energy -= cost;
				return true;
			}
			return false;
		}
		public void setUpdateTime (float currTime)
		{
			lastEnergyUpdate = currTime + Time.time;
		}
		public float getUpdateTime()
		{
			return lastEnergyUpdate;
		}
		public void initData (XmlNode args)
		{
			if (null != args)
			{
				energy = int.Parse (args.Attributes["energy"].Value);
				max_energy = int.Parse (args.Attributes["maxEnergy"].Value);
				lastEnergyUpdate = Time.time - long.Parse (args.Attributes["energyCD"].Value);
				totalRecoverCD = int.Parse (args.Attributes["energyTotalCD"].Value);
			}
		}
		public void updateData (float currentMS)
		{
			// Whole periods only: with CD 300 and 750 elapsed, 2 points are added and the leftover
			// 150 is dropped by resetting the stamp. When energy is full the stamp keeps
			// following, so refill counts from the moment energy is spent.
			if ((currentMS - lastEnergyUpdate) >= totalRecoverCD && energy < max_energy)
			{
				int recovered = (int)((currentMS - lastEnergyUpdate) / totalRecoverCD);
				lastEnergyUpdate = currentMS;
				energy += recovered;
				if (energy > max_energy)
					energy = max_energy;
			}
			else if (energy >= max_energy)
				lastEnergyUpdate = currentMS;
		}
	}
}
