/*
 * Holds per-game-mode table definitions from the server config; each mode stores its tables as one
 * comma separated string of numbers. GetTables finds the mode by name, and
 * DeserializeTableDataFromString cuts that string into TableData entries four numbers at a time.
 * Normal tables get blinds and buy-ins, and tournaments get the max buy-in and three rewards.
 * GetTablesForUI copies the result into THGame.TableEntry values for display.
 * TableData.SerializeToString writes the same four-number group back, so parsing one entry's
 * output gives back the same four values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
	[Serializable]
	public class TableDataConfig
    {
        //This part defines what structure the serialized config data (from server side) takes.
        //Just Remember to keep server side serialization in order with this definition serialization. 
        //Note that JSON Utility have limited scopr to serialize stuffs. It can only serialize simple arrays and parameters.
        //-------------------------Structure Start-------------------------
        [Serializable]
        public class GameModeTableData
        {
            [SerializeField]
            [Tooltip ("Game mode name")]
			string m_GameMode = string.Empty;
            [SerializeField]
            [Tooltip ("Tables data with comma separated entries")]
			string m_Tables = string.Empty;

			/// <summary>
			/// Only the table string can be replaced, and only within the assembly; the mode name
			/// comes from serialization alone.
			/// </summary>
			public string GameMode { get { return m_GameMode; } }
			public string Tables { get { return m_Tables; } internal set { m_Tables = value; } }
		}

		//----------------------------Private Variables-------------------------
		[SerializeField]
        [Tooltip ("Game mode and it's tables data")]
		GameModeTableData[] m_GameModeTableData;
		//----------------------------------------------------------------------
        

		//----------------------------Getters & Setters-------------------------
		internal GameModeTableData[] GameModeTables
		{
			get
			{
				return m_GameModeTableData;
			}

			set
			{
				m_GameModeTableData = value;
			}
		}
		//----------------------------------------------------------------------

        public List<TableData> GetTables(string a_strGameMode, bool a_bTournament)
        {
            for(int nIndex = 0; nIndex < m_GameModeTableData.Length; ++nIndex)
            {
                // string.Compare here is case sensitive, and the first matching mode wins.
                if(string.Compare(m_GameModeTableData[nIndex].GameMode, a_strGameMode) == 0)
                {
					return DeserializeTableDataFromString(m_GameModeTableData[nIndex].Tables, a_bTournament);
                }
            }

            // Returns null, not an empty list, when no mode matches; GetTablesForUI passes that
            // null on.
            return null;
        }

        public THGame.TableEntry[] GetTablesForUI(string a_strGameMode, bool a_bTournament = false)
		{
			var tableData = GetTables(a_strGameMode, a_bTournament);
			if (tableData != null)
			{
				// One entry per table. Fields not read for the chosen mode stay 0, so tournament
				// entries have zero blinds and normal ones have zero rewards.
				THGame.TableEntry[] result = new THGame.TableEntry[tableData.Count];
				for (var nIndex = 0; nIndex < result.Length; ++nIndex)
				{
					result[nIndex].SmallBlind = tableData[nIndex].SmallBlind;
					result[nIndex].BigBlind = tableData[nIndex].BigBlind;
					result[nIndex].MinBuyIn = tableData[nIndex].MinBuyIn;
					result[nIndex].MaxBuyIn = tableData[nIndex].MaxBuyIn;
					result[nIndex].Reward1st = tableData[nIndex].Reward1st;
					result[nIndex].Reward2nd = tableData[nIndex].Reward2nd;
					result[nIndex].Reward3rd = tableData[nIndex].Reward3rd;
				}

				return result;
			}

			return null;
		}
        
        /// <summary>
        /// Reads alternating small and big blind values: "10,20,50,100" gives {10: 20, 50: 100}. A
        /// pair is skipped if its small blind is not an int or its big blind is not a long.
        /// </summary>
        private Dictionary<int, long> ParseTableData(string a_strData)
        {
            Dictionary<int, long> tableData = new Dictionary<int, long>();

            //Data will be in the form of CS,BS,CS,BS......... in a comma separated form from DB
            var splits = a_strData.Split(',');
            for (int i = 0; i < splits.Length; i += 2)
            {
                int smallBlind = -1;
                if(Int32.TryParse(splits[i], out smallBlind))
                {
                    long bigBlind = -1;
                    if(Int64.TryParse(splits[i+1], out bigBlind))
                    {
                        tableData.Add(smallBlind, bigBlind);
                    }
                }
            }

            return tableData;
        }

        public List<TableData> DeserializeTableDataFromString(string a_strTableData, bool a_bTournament)
        {
            List<TableData> tableData = new List<TableData>();
			// Each call to DeserialiseFromString consumes four numbers and shortens the string, so
			// the loop ends once the string is empty. In normal mode,
			// "10,20,200,2000,50,100,1000,5000" gives two tables. Only the local parameter is
			// shortened; the caller's string is unchanged.
			while (string.IsNullOrEmpty(a_strTableData) == false)
			{
				// A trailing group of fewer than four numbers still makes an entry: "10,20" gives
				// SmallBlind 10, BigBlind 20 and zero buy-ins.
				var tableDataEntry = TableData.DeserialiseFromString(ref a_strTableData, a_bTournament);
				tableData.Add(tableDataEntry);
			}

			return tableData;
        }
        //-------------------------Structure End-------------------------

        public class TableData
        {
            /// <summary>
            /// All fields start at 0, and a parse fills only the four used by its mode.
            /// </summary>
            public long SmallBlind = 0;
            public long BigBlind = 0;
            public long MinBuyIn = 0;
            public long MaxBuyIn = 0;

            public long Reward1st = 0;
            public long Reward2nd = 0;
            public long Reward3rd = 0;

			public TableData(long a_SmallBlind, long a_BigBlind, long a_MinBuyIn, long a_MaxBuyIn, 
                             long a_Reward1st, long a_Reward2nd, long a_Reward3rd)
            {
                SmallBlind = a_SmallBlind;
                BigBlind = a_BigBlind;
                MinBuyIn = a_MinBuyIn;
                MaxBuyIn = a_MaxBuyIn;

                Reward1st = a_Reward1st;
                Reward2nd = a_Reward2nd;
                Reward3rd = a_Reward3rd;
            }

            public TableData()
            { }

            public string SerializeToString(bool a_bTournament)
            {
                if(a_bTournament)
                {
                    // Tournament entries carry the max buy-in and the three rewards, in the order
                    // DeserialiseFromString reads them.
                    return string.Format("{0},{1},{2},{3}", MaxBuyIn, Reward1st, Reward2nd, Reward3rd);
                }

				return string.Format("{0},{1},{2},{3}", SmallBlind, BigBlind, MinBuyIn, MaxBuyIn);
            }

            public static TableData DeserialiseFromString(ref string a_strData, bool a_bTournament)
            {
                TableData tableData = new TableData();
				if (a_bTournament)
				{
					tableData.MaxBuyIn = GetSubstringAndReadNumber(ref a_strData);
					tableData.Reward1st = GetSubstringAndReadNumber(ref a_strData);
					tableData.Reward2nd = GetSubstringAndReadNumber(ref a_strData);
					tableData.Reward3rd = GetSubstringAndReadNumber(ref a_strData);
				}
				else
                {
					tableData.SmallBlind = GetSubstringAndReadNumber(ref a_strData);
					tableData.BigBlind = GetSubstringAndReadNumber(ref a_strData);
					tableData.MinBuyIn = GetSubstringAndReadNumber(ref a_strData);
					tableData.MaxBuyIn = GetSubstringAndReadNumber(ref a_strData);
                }

                return tableData;
            }

			static long GetSubstringAndReadNumber(ref string a_strData)
			{
                // Takes the text up to the first comma and cuts it off. From "10, 20" it returns
                // 10 and leaves " 20"; the next call finds no comma, returns 20 and leaves an
                // empty string.
                int commaIndex = a_strData.IndexOf(',');
                string readStr = null;
                if(commaIndex == -1)
                {
                    readStr = a_strData;
                }
                else
                {
                    readStr = a_strData.Substring(0, commaIndex);
				}
                long numberValue = ReadNumber(readStr);
                
                a_strData = (commaIndex == -1 ? string.Empty : a_strData.Substring(commaIndex + 1));
                return numberValue;
			}

			static long ReadNumber(string a_str)
			{
				// Trimming lets spaces around commas through.
				a_str = a_str.Trim();
				long number;
				// A failed parse leaves number at 0, so a bad or empty token becomes 0 instead of
				// raising an error.
				Int64.TryParse(a_str, out number);
				return number;
            }

        }
        //-------------------------------------------------------------------
    }//class TableDataConfig
} //GaltaRio.TexasHoldem
