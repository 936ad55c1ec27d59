using UnityEngine;
using Wellezo.Core.Util;

public class CasinoDeluxeSlotMachine : SlotMachine 
{	
	protected bool secFeatureActive;	
	public int winningStreak
	{
		get;
		protected set;
	}
	protected int highestSymbolCount;
	protected bool doFeatureForFTUX;

	// Constructor -------------------------------------------------
	public CasinoDeluxeSlotMachine()
	{

	}

	protected override void InitMachineData()
	{

		// General information
		type			= SlotMachine.MachineType.CasinoDeluxe;
		numberOfReels 	= 5;
		numberOfRows 	= 4;
		waysPay 		= false;		
		hitrateAvg		= 0.3754M;

		// Free Spins
		freespinSymbolsToTrigger 	= 2;
		freespinHitrate				= 32.08M;
		freespinRTP					= 0.3350M;

		// The Hook
		minigameSymbolsToTrigger 	= 1;
		minigameHitrate				= 85.33M;
		minigameRTP					= 0.1271M;

		// Line definitions.
		lineStrings = new int[][] 
		{ 	
			new int[] {0,0,0,0,0,}, 	
			new int[] {0,0,1,0,0,}, 	
			new int[] {3,3,2,3,3,}, 	
			new int[] {1,1,2,1,1,}, 	
			new int[] {2,2,1,2,2,}, 	
			new int[] {1,1,0,1,1,}, 	
			new int[] {2,2,3,2,2,}, 	
			new int[] {0,0,2,0,0,}, 	
			new int[] {3,3,1,3,3,}, 	
			new int[] {0,1,2,1,0,}, 	
			new int[] {3,2,1,2,3,}, 	
			new int[] {2,1,0,1,2,}, 
			new int[] {1,1,1,1,1,}, 
			new int[] {1,2,3,2,1,}, 
			new int[] {0,1,0,1,0,}, 
			new int[] {3,2,3,2,3,}, 
			new int[] {1,0,1,0,1,}, 
			new int[] {2,3,2,3,2,}, 
			new int[] {1,2,1,2,1,}, 
			new int[] {2,1,2,1,2,}, 
			new int[] {0,1,1,1,0,}, 
			new int[] {3,2,2,2,3,}, 
			new int[] {1,0,0,0,1,}, 
			new int[] {2,3,3,3,2,}, 
			new int[] {2,2,2,2,2,}, 
			new int[] {2,1,1,1,2,}, 
			new int[] {1,2,2,2,1,}, 
			new int[] {1,2,0,2,1,}, 
			new int[] {2,1,3,1,2,}, 
			new int[] {2,3,1,3,2,}, 
			new int[] {1,0,2,0,1,}, 
			new int[] {0,0,0,1,0,}, 
			new int[] {0,1,0,0,0,}, 
			new int[] {3,2,3,3,3,}, 
			new int[] {3,3,3,2,3,}, 
			new int[] {0,1,2,0,0,}, 
			new int[] {3,3,3,3,3,}, 			
			new int[] {3,2,1,3,3,}, 
			new int[] {0,0,2,1,0,}, 
			new int[] {3,3,1,2,3,}, 
			new int[] {1,0,1,2,1,}, 
			new int[] {2,3,2,1,2,}, 
			new int[] {1,2,1,0,1,}, 
			new int[] {2,1,2,3,2,}, 
			new int[] {0,0,1,1,0,}, 
			new int[] {0,1,1,0,0,}, 
			new int[] {3,3,2,2,3,}, 
			new int[] {3,2,2,3,3,}, 
			new int[] {1,1,2,2,2,}, 
			new int[] {2,2,1,1,1,}, 			
		};

		string[] reel1Data = 		new string[]{"08", "06", "05", "07", "04", "09", "05", "bo", 	"06", "07", "02", "04", "07", "03", "05", "06", "07", "02", "10",	"10", 			"10", "10", "03", "05", "09", "08", "02", "09", "03", "02", "08", "04", "05" 				};
		string[] reel2Data = 		new string[]{"06", "07", "05", "03", "06", "08", "wi", "09", 	"02", "07", "04", "05", "10", 			"10", 			"10", "10", "02",  "04",   "08", "02", "05", "06", "08", "04", "03", "08", "05", "04", "07", "02" 																			};
		string[] reel3Data = 		new string[]{"07", "03", "05", "06", "07", "05", "06", "wi", 	"08", "09", "04", "05", "10", 			"10", 			"10", "10", "04", "07", "03", "09", "08", "03", "09", "02", "07", "04", "02", "09", "06", "04" 		    };
		string[] reel4Data = 		new string[]{"02", "08", "03", "02", "07", "03", "05", "08", "06", "05","wi", 	"03", "02", "07", "05", "10", 			"10", 			"10", "10", "04", "09", "04",  "07",  "05", "02", "09", "05", "07", "06", "04", "02", "07", "04", "05", "09", "04" };
		string[] reel5Data = 		new string[]{"09", "06", "03", "wi", "wi", "wi", "wi", "wi", "wi", "02", "06",  "07", "05","bo", "04","05", "10", "10", "10", "10", "03",  "09", "04", "08", "02", "bo", "07", "08", "04", "07", "05", "03", "08","06", "04","05", "07", "08" 		};

		string[] reel1DataFeature = 	new string[]{"08", "06", "05", "07", "06", "04", "09", "05", "bo", 	"06", "07", "02", "04", "07", "03", "05", "06", "07", "02", "10",	"10", 			"10", "10", "03", "05", "09", "08", "04","06", "02", "09", "03", "02", "08", "04", "05" 				};
		string[] reel2DataFeature = 	new string[]{"06", "07", "05", "09", "03", "06", "08", "wi", "wi","09", 	"02", "07", "04", "05", "10", 			"10", 			"10", "10", "02",  "09",   "03", "04", "08", "06","02", "09","05","03","06","08","04","06","03","08","05","06","04","07","06","03","02","09" 																			};
		string[] reel3DataFeature = 	new string[]{"07", "03", "05", "06", "07", "05", "06", "wi",  "wi","08", "09", "04", "05", "10", 			"10", 			"10", "10", "04", "07", "03", "06", "09", "08","05", "03", "09", "02", "07", "04", "02", "09", "06","05","04","06","05","03" 		   };
		string[] reel4DataFeature = 	new string[]{"02", "08", "03", "02", "07", "03", "05", "08", "06", "05","wi", "wi", "03", "02", "07", "05", "10", 			"10", 			"10", "10", "04", "09", "04",  "07",  "05", "02", "09", "05", "07", "06", "04", "02", "07", "04", "05", "09", "04" };
		string[] reel5DataFeature = 	new string[]{"09", "06", "03", "wi", "wi", "wi", "wi", "wi", "wi", "wi","02", "06",  "07", "05", "bo", "04","05", "10", "10", "10", "10", "03",  "09", "04", "08", "02", "bo", "07", "08", "04", "07", "05", "03", "08","06", "04","05", "07", "08" 		};

		reelsData = new string[][]
		{
			reel1Data, reel2Data, reel3Data, reel4Data, reel5Data,
			reel1DataFeature, reel2DataFeature, reel3DataFeature, reel4DataFeature, reel5DataFeature
		};								
		

		// Payout values for each symbol.
		// CAREFUL!! 
		// Index 0 is payout for x2 and so on - index 1 being x3 and so on
		payoutData.Add("02",new int[] {0,	2,	10,		20 	});
		payoutData.Add("03",new int[] {0,	2,	10,		20 	});
		payoutData.Add("04",new int[] {0,	5,	10,		30	});
		payoutData.Add("05",new int[] {0,	5,	10,		30	});
		payoutData.Add("06",new int[] {0,	5,	15,		50	});
		payoutData.Add("07",new int[] {0,	8,	20,		50	});
		payoutData.Add("08",new int[] {0, 	10,	20,		75	});
		payoutData.Add("09",new int[] {0, 	10,	20,		75	});
		payoutData.Add("10",new int[] {0, 	13,	25,		120	});

		// placeholder data for these special symbols to ease use of payout data elsewhere.
		payoutData.Add("wi",new int[] {0, 	0,	0,		0	});
		payoutData.Add("bo",new int[] {0, 	0,	0,		0	});
		
		paytableLinePageInfo.Add(new LineInfo(0, numberOfLines, string.Empty, numberOfLines.ToString() + " LINES")); 

		// For features - we need to know what symbols can trigger features so that actuation can know 
		// if a feature was actually triggered or not.
		allSymbols.Add("mg");

		freespinSymbolInfo = "Trigger Freespins" +
			"\n* 2 symbols = 8 free spins, can retrigger" +
			"\n* symbols on reels 1 and 5";

		minigameSymbolInfo = "Trigger Winning Streak feature" + 
			"\n* stack of wilds on reel 5" + 
			"\n* respin until lose, +1 wild stack each spin\n";

		bigWinSmallFactor 	= 2.5M;
		bigWinMediumFactor 	= 6;
		bigWinLargeFactor 	= 10;
	}

	// Use these three for spin setup -------------------------------------------------

	protected override void PrepMachine()
	{
		base.PrepMachine();

		secFeatureActive = winningStreak > 0;

		if (spinType == SpinType.FREESPIN)
		{
			currentReelData		= 1;
		}
	}

	protected override void SetSlotResults(string[] debugResults = null) 
	{
		numScatterSymbols = numFreespinSymbols = numMinigameSymbols = numWildSymbols = numRubySymbols = 0;

		for (int r = 0; r < numberOfReels; r++) 
		{
			string[] reelData = reelsData[r+(currentReelData*numberOfReels)];

			if(debugResults != null && r < debugResults.Length && debugResults[r] != null)
			{
				//find where we want to land
				int distFromCurrentStop = 0;
				for(; distFromCurrentStop < reelData.Length; distFromCurrentStop++)
				{
					//start at current stop then move outwards
					int targetIndex = (stops[r]+lineStrings[0][r]+distFromCurrentStop)%reelData.Length;
					//do we have the right target
					if(reelData[targetIndex] == debugResults[r])
						break;
				}
				//if we didn't find our target on the reel, pick a random distance
				if(distFromCurrentStop == reelData.Length)
					distFromCurrentStop = RandomSet.singleInRange(0,distFromCurrentStop-1);
				stops[r] = (stops[r]+distFromCurrentStop)%reelData.Length;
			}
			else
			{
				stops[r] = RandomSet.singleInRange(0, reelData.Length-1);
			}

			// Casino's freespin -- set reel 5 to minigame symbol
			if (doFeatureForFTUX && r == numberOfReels-1)
			{
				stops[r] = 5;
			}

			for(int s=0; s<numberOfRows; s++) 
			{
				// In the feature round, the streak reel is all wild
				if (r == numberOfReels-winningStreak)
				{
					slotResults[r,s] = SYMBOL_WILD;
				}
				else if(!reelsLocked[r])
				{
					slotResults[r,s] = reelData[(s+stops[r])%reelData.Length];
				}
				if (slotResults[r,s] == SYMBOL_SCATTER)
				{
					numScatterSymbols++;
				}
				if (slotResults[r,s] == SYMBOL_FREESPIN)
				{
					numFreespinSymbols++;
				}
				if (slotResults[r,s] == SYMBOL_MINIGAME)
				{
					numMinigameSymbols++;
				}
				if (slotResults[r,s] == SYMBOL_XP)
				{
					numRubySymbols++;
				}

				slotWinningSymbols[r,s] = false;
				scatterWinningSymbols[r,s] = false;
				excitedSymbols[r,s] = false;

				if(slotResults[r,s] == SYMBOL_WILD)
				{
					numWildSymbols++;
					slotWinningSymbols[r,s] = true;
				}
			}
			// Lock wild reels.

			if(r == numberOfReels-winningStreak)
			{
				reelsLocked[numberOfReels-winningStreak] = true;
			}

			reelSpinEffects[r] = ReelSpinEffect.NORMAL;
		}	
	}

	// Called in machine.TallyLines - called directly from the machine
	protected override void TallyLines()
	{
		highestSymbolCount = 0;
		base.TallyLines();
	}

	// Called from the BaseSlotMachine, because of lineString hijinks everything looks like a line game.
	protected override decimal GetLineValue(int[] line, int[] winningSymbols) 
	{
		decimal lineValue = 0;
		string lineSymbol = slotResults[0, line[0]];

		// Unset the winningSymbols we are passed in and then only set actual ones
		for( int i = 0; i < numberOfReels; i++ )
		{
			winningSymbols[i] = -1; // used out in ui to display win info. 
		}

		// If the first symbol isn't a line symbol, no line value obviously
		if( !IsLineSymbol(lineSymbol) && !IsWild(lineSymbol) ) 
		{
			return 0;
		} 

		int lineLength = 1;
		int numWilds = 0;

		// Wild cards are still wilds
		if (IsWild(lineSymbol))
		{
			lineSymbol = SYMBOL_WILD;
			numWilds += 1;
		}

		for (; lineLength < numberOfReels; lineLength++) 
		{
			string symbol = slotResults[lineLength, line[lineLength]];

			// outta here if this isn't a line symbol
			if( !IsLineSymbol(symbol) && !IsWild(symbol)) 
			{
					break;
			}
			else if (IsWild(symbol))
			{
				// not sure we have to add any going forward but why not?
				numWilds += 1;
			}
			// Does the result match 
			else if (symbol == lineSymbol || IsWild(lineSymbol))
			{
				// Replace the line symbol with the new type since it's rarer
				// I think this covers both cases
				lineSymbol = symbol;
			}
			else if (symbolFamilies[symbol] == symbolFamilies[lineSymbol]) 
			{
				lineSymbol = symbolFamilies[lineSymbol];
			}
			else 
			{
				break;
			}

		}

		highestSymbolCount = Mathf.Max(highestSymbolCount , lineLength);

		if (lineLength > 1)
		{
			// casino's payouts are based on symbols up to 4; the winning length we care
			// about is any of those; we may have 5 on the screen, but we still pay out based
			// on the length of 4
			string digitizedKeyValue = lineSymbol; // lineSymbol is already digitized.

			// add any wilds we might have running along...
			for (int k = 0; k < numWilds ; k++)
			{
				digitizedKeyValue = digitizedKeyValue + SYMBOL_WILD;
			}

			// check for wilds/mutlipliers
			if (!payoutData.ContainsKey(digitizedKeyValue))
			{
				digitizedKeyValue = lineSymbol; // lineSymbol is already digitized.
			}
			
			// the payout we get will be multiplied by active multipliers at the end of tally lines
			lineValue = payoutData[digitizedKeyValue][lineLength-2]*spinBetLevel;
		}

		if (lineValue > 0)
		{
			// If we won, we need to mark which symbols will go into the win animation
			for (int i = 0; i < lineLength; i++) 
			{
				slotWinningSymbols[i,line[i]] = true;
				// used out in ui to display win info. 
				winningSymbols[i] = line[i]; 
			}

			if (lineLength == numberOfReels)
			{
				// this is for line display on big games.
				for (int i = 0; i < lineStrings.Length; i++)
				{
					// they are pointing to the same array in memory this will always be true for the win line
					if (lineStrings[i] == line) //line index as counted from 0
					{
						fullWinningLines.Add(i); //add this line index
					}
				}
			}
		}

		return lineValue; 
	}

	// Tally Free Spins Scatters and Hook scatters
	protected override void TallyFreespinFeature() 
	{		
		base.TallyFreespinFeature();

		if (numFreespinSymbols >= freespinSymbolsToTrigger) 
		{
			freespinsGained = 8;
		}
	}

	// This is for animations and sounds that make it feel like a near hit might be a real hit.
	// (focused on bonus, maybe buildup symbols)
	protected override void SetNearHit()
	{
		// Respin Spins look like N.L.O.
		if (spinType == SpinType.RESPIN)
		{
			reelSpinEffects[0] = ReelSpinEffect.SPECIAL_ON_SPIN;
			reelSpinEffects[1] = ReelSpinEffect.SPECIAL_ON_SPIN;			

			for( int reel = 2;  reel < numberOfReels && !reelsLocked[reel] && ( reel <= highestSymbolCount ); reel++  )
			{
				reelSpinEffects[reel] = ReelSpinEffect.SPECIAL_ON_SPIN;	
			}
		}

		// Freespin on reel 1 gives anticipation on reel 5
		bool isNearHit = false;

		// Check from reel 1
		for (int i=0; i<numberOfRows; i++)
		{
			if (slotResults[0,i] == SYMBOL_FREESPIN)
			{
				excitedSymbols[0,i] = isNearHit = true;
			}
		}

		// must have a freepsin; sound is on reel 5 (index 4)
		if(isNearHit)
		{
			reelSpinEffects[4]	= ReelSpinEffect.ANTICIPATE_WHEN_REACHED;

			// make sure to excite reel 5
			for (int i=0; i<numberOfRows; i++)
			{
				if(slotResults[4,i] == SYMBOL_FREESPIN)
				{
					excitedSymbols[4,i] = true;
				}				
			}
		} 
	}

	// Near misses on losing normal spins
	protected override void AddNearMisses() 
	{
		if( spinType != SpinType.NORMAL )
		{
			return;
		}

		bool won = freespinFeatureTriggered;
		// check for any winners
		for(int line = 0; !won && line < numberOfLines; line++) 
		{
			won |= lineCreditValues[line] > 0;			
		}

		// if we won, come back later
		if (won)
		{
			return;
		}

		// otherwise we got to this point because we didn't win/trigger anything

		// don't give features all the time
		if (RandomSet.singleInRange(0, 100) > 30)
		{
			return;
		}

		//top reel and bottom reel rows are used for minigame
		int newType = RandomSet.singleInRange(0, 1);
		if (newType == 0)
		{
			SetMinigameNearMiss();
		}
	}

	// Force from cab:	
	public override void SetMinigameNearMiss()
	{			
		if (spinType == SpinType.FREESPIN)
		{
			return;
		}

		// don't force an reel using a bouncing wild (if existing)
		if (slotResults[numberOfReels-1, 0] == SYMBOL_WILD || slotResults[numberOfReels-1, numberOfRows-1] == SYMBOL_WILD)
		{
			return;
		}

		// otherwise, pick row 1 or 3 to stack from
		int targetRow = RandomSet.singleInRange(0, 1) * 2 - 1;

		for (int r = 0; r < numberOfRows; r++)
		{
			SetSymbol(numberOfReels-1, Mathf.Max(Mathf.Min(r+targetRow, numberOfRows-1), 0), SYMBOL_WILD);
		}
	}
		
	// First the parent
	protected override void ActuateResults()
	{	
		base.ActuateResults();

		// The feature can start on a regular spin, so don't check spin types

		if (spinType == SpinType.NORMAL 
			|| spinType == SpinType.BONUS 
			|| spinType == SpinType.FREESPIN 
			|| spinType == SpinType.RESPIN) 
		{
			// If we aren't in a streak and the last reel is all wilds, start the feature 
			// and award a respin.
			if(winningStreak == 0) 
			{
				int wildsAtStart = 0;
				//Add a wild for starting win streak
				for(wildsAtStart=0; wildsAtStart<numberOfRows; wildsAtStart++)
				{
					if(slotResults[numberOfReels-1,wildsAtStart] != SYMBOL_WILD)
						break;
				}
				if(wildsAtStart == numberOfRows)
				{
					winningStreak++;
					reelsLocked[numberOfReels-1] = true;
					
					if (spinType == SpinType.NORMAL
						|| spinType == SpinType.BONUS)
					{
						lastWin = 0;
						InsertToken(SpinType.RESPIN, spinBetLevel); 

					}
					if (spinType == SpinType.FREESPIN)
					{
						InsertToken(SpinType.FREESPIN, spinBetLevel);
					}					
				}
			} 
			else 
			{
				bool won = false;
				for(int line = 0; line < lineCreditValues.Length; line++) 
				{
					if(lineCreditValues[line] > 0) 
					{
						won = true;
					}
				}

				if (winningStreak >= numberOfReels-1)
				{
					won = false;
				}

				if(won)
				{				
					winningStreak++;	
					InsertToken(spinType, spinBetLevel);
				} 
				else 
				{
					// Unlock engaged reels and exit feature.				
					for(int i=0;i<numberOfReels;i++) 
					{
						reelsLocked[i] = false;
						for(int j=0;j<numberOfRows;j++) 
						{
							symbolsLocked[i,j] = false;
						}
					}

					winningStreak = 0;
				}
			}
		}
	}

	// Only adding freespins (scatter 2), and minigame trigger, (all-wild bar), make sense to have 'more feature rate'
	// by adding solutions to the RNG to one of 5 reels containing these symbols for this type of machine.
	public override void AddFreespinScatter()
	{
		if (spinType == SpinType.FREESPIN) // no freespins in freespin rounds
		{
			return;
		}
			
		int reel; 
		for(reel=0;reel < numberOfReels;reel+=4)
		{
			bool needResult = true;
			for(int row=0;row<numberOfRows;row++)
			{
				if(slotResults[reel,row]== SYMBOL_FREESPIN)
				{
					needResult = false;
					break;
				}
			}

			if (needResult)
			{
				SetSymbol(reel, RandomSet.singleInRange(0, numberOfRows-1), SYMBOL_FREESPIN);
			}
		}
	}

	public override void AddMinigameScatter()
	{
		// this is how new minigames are started...
		if (winningStreak > 0)
		{
			return;
		}
		for (int r = 0; r < numberOfRows; r++)
		{
			SetSymbol(numberOfReels-1, r, SYMBOL_WILD);
		}
	}

	// RNG Targets -------------------------------------------------
	protected override void AnalyzeRNGControl()
	{
		doFeatureForFTUX = false;
		base.AnalyzeRNGControl();
		control |= runCasinoFTUX();
	}

	protected override SpinControl runFTUX()
	{
		// for cndy, FTUX is baked in
		return SpinControl.NATURAL;
	}

	// FTUX HANDLER ------------
	protected SpinControl runCasinoFTUX()
	{
		// for causino run a custom FTUX
		if (!SlotsRNGGod.isInFTUX && !SlotsRNGGod.isInFTUXDropoff)
		{
			return SpinControl.NATURAL;
		}

		// Loosen up a little
		if (SlotsRNGGod.extraFTUXSpins > 0)
		{
			SlotsRNGGod.extraFTUXSpins--;
		}

		// If this is a deeper player, go away
		if (App.Player.credits >= Economy.initialCredits * 2)
		{
			return SpinControl.NATURAL;
		}
			
		if (SlotsRNGGod.isInFTUX)
		{
			// To enter Winning Streak levels, a player must have 5x the bet they're at
			// Unavoidable bankroll issues?
			if(spinType == SpinType.RESPIN)
			{
				// going sastisfying at least once to get into the//
				// winning streak levels which require 5x a bank roll				
				if (App.Player.credits < 5*PlayPriceForBetLevel(Economy.getBet(0)))
				{
					rngTargetRangeLow	= PlayPriceForBetLevel(Economy.getBet(0));
					rngTargetRangeHigh	= currentPlayPrice*1000;
					rngRetriesLeft 		= 3000;

					return SpinControl.TARGET_RANGE;
				}
			}

			if(spinType == SpinType.NORMAL)
			{
				// If we're underwater when the streak levels kick in, then just go sastisfying
				// before the winning streak level settles in
				if (App.Player.credits < 5*PlayPriceForBetLevel(Economy.getBet(0)))
				{
					// keep scatols inactive
					if (currentPlayPrice <= PlayPriceForBetLevel(Economy.getBet(2))) // fit in a 100 bet
					{
						doFeatureForFTUX = true;
						return SpinControl.NATURAL;
					}

					rngTargetRangeLow	= PlayPriceForBetLevel(Economy.getBet(0));
					rngTargetRangeHigh	= currentPlayPrice*1000;
					rngRetriesLeft 		= 3000;

					return SpinControl.TARGET_RANGE;
				}
			}
		}
			
		SpinControl rngControl = SpinControl.DESIRE_HIT;

		// NYE is NYE
		if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.GAME_CASINO_DELUXE_NYE)
		{
			rngControl = SpinControl.NATURAL;
		}

		if (App.Player.level >= 7)
		{
			int low = RandomSet.singleInRange(1,100);

			int threshold = 100;

			if (App.Player.level <= 12)
			{
				// 20% chance of a desired hit
				threshold = 20;
			}
			if (App.Player.level <= 10)
			{
				// 40% chance of a desired hit
				threshold = 40;
			}
			if (App.Player.level <= 8)
			{
				// 70% chance of a desired hit
				threshold = 70;
			}
							
			if (low > threshold)
			{
				rngControl = SpinControl.NATURAL;
			}				
		}

		return rngControl;
	}

	// Not much to say here machine mechanics wise - handles logging and a few counters
	protected override void LogSample()
	{
		if( spinType == SpinType.TOURNAMENT )
		{
			return;
		}
		if (spinType == SpinType.NORMAL || spinType == SpinType.BONUS)
		{
			sampleSpend += spinBetLevel * betBaseMult;
			sampleMG_Spins++;
			if (finalCreditPayout > 0 || freespinFeatureTriggered || winningStreak == 1)
			{
				sampleMG_Hits++;
			}
			sampleMG_Win += finalCreditPayout;
			if (freespinFeatureTriggered) {sampleMG_PriTrigs++;}
			if (winningStreak == 1) {sampleMG_SecTrigs++;}
		}		

		if(spinType == SpinType.RESPIN)
		{
			sampleMG_Respins++;
			if (finalCreditPayout > 0)
			{
				sampleMG_RespinHits++;
			}
			sampleMG_RespinWin += finalCreditPayout;
		}

		if (spinType == SpinType.FREESPIN && !secFeatureActive)
		{			
			sampleFG_Spins++;
			if (finalCreditPayout > 0 || numFreespinSymbols >= freespinSymbolsToTrigger || winningStreak == 1)
			{
				sampleFG_Hits++;
			}
			sampleFG_Win += finalCreditPayout;

			if(numFreespinSymbols >= freespinSymbolsToTrigger){sampleFG_PriTrigs++;}
			if (winningStreak == 1) {sampleFG_SecTrigs++;}
		}

		if(spinType == SpinType.FREESPIN && secFeatureActive)
		{
			sampleFG_Respins++;
			if (finalCreditPayout > 0)
			{
				sampleFG_RespinHits++;
			}
			sampleFG_RespinWin += finalCreditPayout;
		}

		if( spinType == SpinType.NORMAL )
		{
			sampleStatSpendCount++;
			sampleStatSpend = spinBetLevel * betBaseMult;
		}
		sampleStatResult += finalCreditPayout;
		
		if(NextToken() == TokenTypes.SPIN_INITIATED && spinType != SpinType.BONUS && sampleStatSpend > 0 && sampleStatResult > 0)
		{
			for(int i=1; i <= sampleStatThresholds.Length; i++) 
			{
				if(i == sampleStatThresholds.Length || sampleStatThresholds[i] > sampleStatResult/sampleStatSpend) 
				{
					sampleStatCounts[i-1]++;
					break;
				}
			}
			sampleStatResult = 0;
		}

		// Symbol counts...
		for(int reel=0; reel < numberOfReels; reel++)
		{
			for(int row=0; row < numberOfRows; row++)
			{
				// Count of symbols being used.  It might not be scatter rates...					
				string resultSymbol = slotResults[reel, row];
				if(!sampleSymbolCount.ContainsKey(resultSymbol)) 
				{
					sampleSymbolCount.Add(resultSymbol, 0);
				}
				sampleSymbolCount[resultSymbol]++;	
			}
		}

		// 5 rows for this 5 reel machine
		sample5RowCount += fullWinningLines.Count;
	}

	public override void PrintSampling()
	{
		int mySampleSpins = sampleMG_Spins + sampleMG_Respins + sampleFG_Spins + sampleFG_Respins;
		decimal mySampleWin = sampleMG_Win + sampleMG_RespinWin + sampleMG_SecWin + sampleMG_RespinSecWin 
										   + sampleFG_Win + sampleFG_RespinWin + sampleFG_SecWin + sampleFG_RespinSecWin;

		string printString = "^v^v^v  Sampled " + mySampleSpins + " Spins in " + type.ToString() + " v^v^v^\n";
		printString += "    machine RTP  --  " + perc(mySampleWin, sampleSpend) + "\n";
		printString += "        MG             :  " + perc(sampleMG_Win, sampleSpend) + "\n";
		if (sampleMG_SecWin > 0)
		{
			printString += "        MG feature     :  " + perc(sampleMG_SecWin, sampleSpend) + "\n";
		}
		if (sampleMG_RespinWin > 0)
		{
			printString += "        streak         :  " + perc(sampleMG_RespinWin, sampleSpend) + "\n";
		}
		if (sampleMG_RespinSecWin > 0)
		{
			printString += "        respin feature :  " + perc(sampleMG_RespinSecWin, sampleSpend) + "\n";
		}
		if (sampleFG_Win > 0)
		{
			printString += "        FG             :  " + perc(sampleFG_Win, sampleSpend) + "\n";
		}
		if (sampleFG_SecWin > 0)
		{
			printString += "        FG feature     :  " + perc(sampleFG_SecWin, sampleSpend) + "\n";
		}
		if (sampleFG_RespinWin > 0)
		{
			printString += "        FG streak      :  " + perc(sampleFG_RespinWin, sampleSpend) + "\n";
		}
		if (sampleFG_RespinSecWin > 0)
		{
			printString += "        FG respin feat :  " + perc(sampleFG_RespinSecWin, sampleSpend) + "\n";
		}
		printString += "\n";

		printString += "    Main Game\n";
		
		printString += "        hitrate          :  " + perc(sampleMG_Hits, sampleMG_Spins) + ", every " + div(sampleMG_Spins, sampleMG_Hits,2)+"\n"; 
		if (sampleMG_PriTrigs > 0)
		{
			printString += "        FG trig rate     :  every " + div(sampleMG_Spins, sampleMG_PriTrigs, 2) + "\n";
		}
		if (sampleMG_SecTrigs > 0)
		{
			printString += "        streak trig rate :  every " + div(sampleMG_Spins, sampleMG_SecTrigs, 2) + "\n";
		}

		if(sampleMG_Respins > 0)
		{
			printString += "        streak rate      :  " + perc(sampleMG_Respins, sampleMG_Respins+sampleMG_Spins) + " of MG spins are streak spins\n";
			printString += "        streak hitrate   :  " + perc(sampleMG_RespinHits, sampleMG_Respins) + ", every " + div(sampleMG_Respins, sampleMG_RespinHits,2)+"\n";
			if (sampleMG_RespinPriTrigs > 0)
			{
				printString += "        respin FG trig rate  :  every " + div(sampleMG_Respins, sampleMG_RespinPriTrigs, 2) + "\n";
			}
			if (sampleMG_RespinSecTrigs > 0)
			{
				printString += "        respin feature trig rate  :  every" + div(sampleMG_Respins, sampleMG_RespinSecTrigs, 2) + "\n";
			}
		}
			
		printString += "    Free Game\n";
		
		printString += "        hitrate          :  " + perc(sampleFG_Hits, sampleFG_Spins) + ", every " + div(sampleFG_Spins, sampleFG_Hits,2) + "\n";
		if (sampleFG_PriTrigs > 0)
		{
			printString += "        FG retrig rate   :  every " + div(sampleFG_Spins, sampleFG_PriTrigs,2) + "\n";
		}
		if (sampleFG_SecTrigs > 0)
		{
			printString += "        streak trig rate :  every " + div(sampleFG_Spins, sampleFG_SecTrigs,2) + "\n"; 
		}
			
		if(sampleFG_Respins > 0)
		{
			printString += "        streak rate      :  " + perc(sampleFG_Respins, sampleFG_Respins+sampleFG_Spins) + " of FG spins are streak spins\n";
			printString += "        streak hitrate   :  " + perc(sampleFG_RespinHits, sampleFG_Respins) + ", every " + div(sampleFG_Respins, sampleFG_RespinHits,2) + "\n";
			if (sampleFG_RespinPriTrigs > 0)
			{
				printString += "        respin FG trig rate:  every " + div(sampleFG_Respins, sampleFG_RespinPriTrigs, 2) + "\n";
			}
			if (sampleFG_RespinSecTrigs > 0)
			{
				printString += "        respin feature trig rate:  every" + div(sampleFG_Respins, sampleFG_RespinSecTrigs,2) + "\n";
			}

		}
		Debug.LogWarning(printString);

		printString = "-=-=-=-  Stats  for " + sampleStatSpendCount + " spends (SpinType.NORMAL paid for)  " + type.ToString() + "\n";

		for(int i=0;i < sampleStatThresholds.Length; i++) 
		{
			printString += div(sampleStatCounts[i], sampleStatSpendCount, 4) + "\n";
		}
		Debug.LogWarning(printString);


		printString = "*#*#*#*  Symbol Counts  for " + sampleStatSpendCount + " spends (SpinType.NORMAL paid for)  " + type.ToString() + "\n";
		foreach( string symbol in sampleSymbolCount.Keys)
		{
			printString += "'" + symbol + "' - " + div(sampleSymbolCount[symbol], sampleStatSpendCount, 2) + " per spin\n";
		}

		printString += "5 in a row rate - " + div(sample5RowCount, sampleStatSpendCount, 2) + " per spin\n";
		Debug.LogWarning(printString);
	}
}
