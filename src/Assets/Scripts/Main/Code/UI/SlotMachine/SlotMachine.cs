/*
 * Picks a random set of inventory rewards from designer-tuned weights. SlotMachine.Extract first
 * rolls how many rewards to give from a weight list whose index is the count. It then keeps only
 * the configured items that are valid and currently available. It repeats a weighted pick among
 * them, adding a SlotMachineResult with a random amount for each pick. Picked items are removed
 * unless duplicates are allowed, and the total weight is recomputed between picks. The method is
 * static, keeps no state between calls, and returns an empty list when nothing can be extracted.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;


[System.Serializable]
public class SlotMachineItem
{
	[Tooltip("item weight chance")]
	public int m_nWeight = 0;
	[Tooltip("item smallest amount to received (MinAmount = AmountStart)")]
	public int m_nAmountStart = 0;
	[Tooltip("item amount offset (MaxAmount = AmountStart + AmountOffset)")]
	public int m_nAmountOffset = 0;
	[Tooltip("item type from inventory")]
	public EEntityInventory m_eType = EEntityInventory.NONE;
}


[System.Serializable]
public class SlotMachineSettings
{
	[Tooltip("if this is true the same item can be extracted multiple times")]
	public bool m_bUseDuplicate = false;
	/// <summary>
	/// The index of each entry is the reward count it stands for, so the weight at index 0 is the
	/// chance of giving nothing.
	/// </summary>
	[Tooltip("number of rewards to extract")]
	public List<int> m_arrNoOfRewardsWeight = new List<int>();
	[Tooltip("slot machine items to extract")]
	public List<SlotMachineItem> m_arrSlotMachineItems = new List<SlotMachineItem>();
}


[System.Serializable]
public class SlotMachineResult
{
	public int 										m_nAmount = 0;
	public EEntityInventory		m_eType = EEntityInventory.NONE;
}


public class SlotMachine
{
	public static List<SlotMachineResult> Extract (SlotMachineSettings pSlotMachineSettings)
	{
		// result to return
		List<SlotMachineResult> pRes = new List<SlotMachineResult> ();
		pRes.Clear ();

		// find no of rewards to extract
		int nNoOfRewards = 0;
		for (int i = 0; i < pSlotMachineSettings.m_arrNoOfRewardsWeight.Count; i++)
		{
			nNoOfRewards += pSlotMachineSettings.m_arrNoOfRewardsWeight[i];
		}

		if (nNoOfRewards >= 1)
		{
			// Random.Range on ints excludes the upper bound, so the roll is 1..total. Example:
			// weights [2,3,5] give a total of 10; a roll of 4 passes index 0 (4 > 2, leaving 2)
			// and stops at index 1, so one reward is given.
			int nRandomNoOfRewards = Random.Range (1, nNoOfRewards + 1);
			int nNoOfRewardsActually = 0;

			// get the corresponding number of rewards
			for (int i = 0; i < pSlotMachineSettings.m_arrNoOfRewardsWeight.Count; i++)
			{
				if (nRandomNoOfRewards > pSlotMachineSettings.m_arrNoOfRewardsWeight[i])
				{
					nRandomNoOfRewards -= pSlotMachineSettings.m_arrNoOfRewardsWeight[i];
				}
				else
				{
					nNoOfRewardsActually = i;
					break;
				}
			}

			// if no of rewards are more than zero
			if (nNoOfRewardsActually > 0)
			{
				// determine actual slot machine items
				List<SlotMachineItem> arrSlotMachineItems = new List<SlotMachineItem> ();
				int 									nTotalWeight = 0;
				arrSlotMachineItems.Clear ();

				// only for valid slot machine items
				for (int i = 0; i < pSlotMachineSettings.m_arrSlotMachineItems.Count; i++)
				{
					// Only items with positive weight, a non-negative offset and a possible
					// positive amount are considered; types not listed in the switch below stay
					// unavailable.
					if (pSlotMachineSettings.m_arrSlotMachineItems[i].m_nWeight > 0
						&& pSlotMachineSettings.m_arrSlotMachineItems[i].m_nAmountOffset >= 0
						&& pSlotMachineSettings.m_arrSlotMachineItems[i].m_nAmountStart + pSlotMachineSettings.m_arrSlotMachineItems[i].m_nAmountOffset > 0)
					{
						// check if the item is available for extraction
						bool bAvailable = false;
						switch (pSlotMachineSettings.m_arrSlotMachineItems[i].m_eType)
						{
						case EEntityInventory.DIAMONDS:
						case EEntityInventory.STAMINA_SAGA:
						case EEntityInventory.STAMINA_TOURNAMENT:
							bAvailable = true;
							break;
						
						case EEntityInventory.MAGIC_DUST_PIRATE:
						case EEntityInventory.MAGIC_DUST_ZEUS:
						case EEntityInventory.MAGIC_DUST_MAGICIAN:
						case EEntityInventory.MAGIC_DUST_ALIEN:
							// Magic dust types are offered only when the hat that
							// GlobalDataManager.hats maps the type to is unlocked.
							bAvailable = PlayerProgressManager.IsHatUnlocked(GlobalDataManager.hats.GetHatsType(pSlotMachineSettings.m_arrSlotMachineItems[i].m_eType));
							break;
						
						case EEntityInventory.QUARTERS:
							bAvailable = true;
							break;
						
						case EEntityInventory.INGAME_LIFE:
							bAvailable = true;
							break;
						}

						if (bAvailable)
						{
							arrSlotMachineItems.Add (pSlotMachineSettings.m_arrSlotMachineItems[i]);
							nTotalWeight += pSlotMachineSettings.m_arrSlotMachineItems[i].m_nWeight;
						}
					}
				}

				// only if there is a valid item to extract
				if (nTotalWeight > 0)
				{
					bool bExtractionExit = false;
					while (!bExtractionExit)
					{
						bExtractionExit = true;
						
						// Weighted pick over the remaining items: the roll in 1..nTotalWeight is
						// reduced by each weight until it falls within one item.
						int nRandomWeight = Random.Range (1, nTotalWeight + 1);
						
						for (int i = 0; i < arrSlotMachineItems.Count; i++)
						{
							if (arrSlotMachineItems[i] != null)
							{
								if (nRandomWeight > arrSlotMachineItems[i].m_nWeight)
								{
									nRandomWeight -= arrSlotMachineItems[i].m_nWeight;
								}
								else
								{
									bExtractionExit = false;
									
									SlotMachineResult pResTemp = new SlotMachineResult ();
									pResTemp.m_eType = arrSlotMachineItems[i].m_eType;
									// A start of zero or below is raised to 1, and the offset is
									// inclusive: start 5 with offset 3 gives 5..8, and start 0
									// with offset 4 gives 1..5.
									int nAmountStartActually = (arrSlotMachineItems[i].m_nAmountStart <= 0) ? (1) : (arrSlotMachineItems[i].m_nAmountStart);
									pResTemp.m_nAmount = nAmountStartActually + Random.Range (0, arrSlotMachineItems[i].m_nAmountOffset + 1);
									
									pRes.Add (pResTemp);

									// remove item if we should not allow duplication
									if (!pSlotMachineSettings.m_bUseDuplicate)
									{
										// The break right after this leaves the for loop, so the
										// shifted indices are never read in this pass.
										arrSlotMachineItems.RemoveAt (i);
									}

									break;
								}
							}
						}

						// decrement no of rewards
						nNoOfRewardsActually--;
						// if no more rewards to be extracted
						if (nNoOfRewardsActually <= 0)
						{
							bExtractionExit = true;
						}

						// if we should keep extracting
						if (!bExtractionExit)
						{
							// recalculate total weight
							nTotalWeight = 0;
							// The total is recomputed from the remaining items because a removal
							// changes it; once it reaches zero, no further picks are possible.
							for (int i = 0; i < arrSlotMachineItems.Count; i++)
							{
								if (arrSlotMachineItems[i] != null)
								{
									nTotalWeight += arrSlotMachineItems[i].m_nWeight;
								}
							}

							// if total weight is zero break
							if (nTotalWeight <= 0)
							{
								bExtractionExit = true;
							}
						}
					}
				}
			}
		}

		return pRes;
	}
}
