/*
 * Stores program schedules, programs, day schedules and an admin password as text files beside the
 * executable, and tests a seven-character value against fixed per-position characters. Every
 * stored line goes through ReturnRandomString on save and RemoveRandomString on load. Those two
 * methods hide each character among filler strings taken from the same table of ten entries. Each
 * list file holds records that start with an encoded begin-marker line, followed by a fixed number
 * of field lines. Each Load method must therefore read fields in the same order its Save method
 * writes them.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Security.Cryptography;
using PCVMon;


namespace PCVice
{
	public class GlobalFunctions
	{
		/// <summary>
		/// Clears the caller's list and refills it from programschedules.dat. OpenOrCreate turns a
		/// missing file into an empty one, so the list then ends empty. Lines whose decoded text
		/// lacks the marker are skipped. After a marker, the next five lines are taken as Access,
		/// From, To, Path and ScheduleString. If the file ends inside a record, ReadLine returns
		/// null and RemoveRandomString throws.
		/// </summary>
		public static void LoadProgramSchedules(ref  ArrayList m_ProgramSchedules)
		{
			string fileName = Application.StartupPath + "\\programschedules.dat";

			using (FileStream OpenFile = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
			using (StreamReader streamReader = new StreamReader(OpenFile))
			{
				m_ProgramSchedules.Clear();

				while (!streamReader.EndOfStream)
				{
					string sTmp = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
					if (sTmp.Contains("[$*BEGIN*$]"))
					{
						GProgramSchedules m = new GProgramSchedules();
						m.Access = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m.From = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m.To = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m.Path = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m.ScheduleString = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m_ProgramSchedules.Add(m);
					}
				}
			}
		}
		/// <summary>
		/// Rewrites programschedules.dat from scratch, since FileMode.Create truncates it. Each
		/// entry gets one marker line and five field lines, in the order LoadProgramSchedules
		/// reads. Every element must be a GProgramSchedules or the foreach cast throws, and a null
		/// field makes ReturnRandomString throw.
		/// </summary>
		public static void SaveProgramSchedules(ArrayList m_ProgramSchedules)
		{
			string fileName = Application.StartupPath + "\\programschedules.dat";

			using (FileStream OpenFile = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			using (StreamWriter streamWriter = new StreamWriter(OpenFile))
			{
				foreach (GProgramSchedules m in m_ProgramSchedules)
				{
					streamWriter.Write(GlobalFunctions.ReturnRandomString("[$*BEGIN*$]") + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.Access) + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.From) + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.To) + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.Path) + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.ScheduleString) + "\n");
				}
			}
		}

		/// <summary>
		/// Same scheme as LoadProgramSchedules, but for programs.dat with four field lines per
		/// record: Name, Notes, Executable, Path.
		/// </summary>
		public static void LoadPrograms(ref  ArrayList m_Programs)
		{
			string fileName = Application.StartupPath + "\\programs.dat";

			using (FileStream OpenFile = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
			using (StreamReader streamReader = new StreamReader(OpenFile))
			{
				m_Programs.Clear();

				while (!streamReader.EndOfStream)
				{
					string sTmp = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
					if (sTmp.Contains("[$*BEGIN*$]"))
					{
						GPrograms m = new GPrograms();
						m.Name = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m.Notes = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m.Executable = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m.Path = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m_Programs.Add(m);
					}
				}
			}
		}
		/// <summary>
		/// Writes programs.dat in the order LoadPrograms reads it back. Reordering these lines
		/// without changing the loader would shift every field into the wrong property.
		/// </summary>
		public static void SavePrograms(ArrayList m_Programs)
		{
			string fileName = Application.StartupPath + "\\programs.dat";

			using (FileStream OpenFile = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			using (StreamWriter streamWriter = new StreamWriter(OpenFile))
			{
				foreach (GPrograms m in m_Programs)
				{
					streamWriter.Write(GlobalFunctions.ReturnRandomString("[$*BEGIN*$]") + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.Name) + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.Notes) + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.Executable) + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.Path) + "\n");
				}
			}
		}

		/// <summary>
		/// Reads schedules.dat records of five lines after the marker: Access, Days, From, To,
		/// ScheduleString.
		/// </summary>
		public static void LoadSchedules(ref  ArrayList m_Schedules)
		{
			string fileName = Application.StartupPath + "\\schedules.dat";

			using (FileStream OpenFile = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
			using (StreamReader streamReader = new StreamReader(OpenFile))
			{
				m_Schedules.Clear();

				while (!streamReader.EndOfStream)
				{
					string sTmp = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
					if (sTmp.Contains("[$*BEGIN*$]"))
					{
						GSchedules m = new GSchedules();
						m.Access = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m.Days = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m.From = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m.To = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m.ScheduleString = GlobalFunctions.RemoveRandomString(streamReader.ReadLine());
						m_Schedules.Add(m);
					}
				}
			}
		}
		/// <summary>
		/// Truncates and rewrites schedules.dat in the five-field layout LoadSchedules expects.
		/// </summary>
		public static void SaveSchedules(ArrayList m_Schedules)
		{
			string fileName = Application.StartupPath + "\\schedules.dat";

			using (FileStream OpenFile = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			using (StreamWriter streamWriter = new StreamWriter(OpenFile))
			{
				foreach (GSchedules m in m_Schedules)
				{
					streamWriter.Write(GlobalFunctions.ReturnRandomString("[$*BEGIN*$]") + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.Access) + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.Days) + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.From) + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.To) + "\n");
					streamWriter.Write(GlobalFunctions.ReturnRandomString(m.ScheduleString) + "\n");
				}
			}
		}


		/// <summary>
		/// One generator shared by all ReturnRandomString calls for picking fillers.
		/// </summary>
		private static Random RandomNumber = new Random();
		/// <summary>
		/// Places a randomly chosen filler before the first character and after every character, so
		/// n characters end up among n+1 fillers. For example, "ab" may become "h/sj" + "a" +
		/// "rheuk" + "b" + "c,s .". Output differs from call to call. The table must match the one
		/// in RemoveRandomString entry for entry, and a null argument throws.
		/// </summary>
		public static string ReturnRandomString(string sText)
		{
			string[] s = {"gtHsw",
						"kl.ed",
						"s1 d5e",
						"h/sj",
						"oervhi",
						"a w2 ",
						"rheuk",
						"arsdgyu",
						"gtrioas",
						"c,s ."};
			int nText = RandomNumber.Next(s.Length);
			String sTmpText = s[nText];
			for (int i = 0; i < sText.Length; i++)
			{
				nText = RandomNumber.Next(s.Length);
				sTmpText = sTmpText + sText.Substring(i, 1) + s[nText];
			}
			return sTmpText;

		}
		/// <summary>
		/// Undoes ReturnRandomString by deleting every occurrence of each table entry in turn. If
		/// this table differed from the encoder's, fillers would remain in the decoded text.
		/// </summary>
		public static string RemoveRandomString(string sText)
		{
			string[] s = {"gtHsw",
						"kl.ed",
						"s1 d5e",
						"h/sj",
						"oervhi",
						"a w2 ",
						"rheuk",
						"arsdgyu",
						"gtrioas",
						"c,s ."};
			for (int i = 0; i < s.GetLength(0); i++)
			{
				sText = sText.Replace(s[i], "");
			}
			return sText;
		}

		/// <summary>
		/// Reads every line of PCVice.dat and sets sPassword to the text after the marker on the
		/// last decoded line that contains it. With no such line, as in a newly created empty file,
		/// the caller's value is left unchanged.
		/// </summary>
		public static void LoadConfiguration(ref string sPassword)
		{
			//Opens the file and decodes it
			//And sets the admin password found in it
			string fileName = Application.StartupPath + "\\PCVice.dat";

			FileStream OpenFile = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read);
			StreamReader streamReader = new StreamReader(OpenFile);

			while (!streamReader.EndOfStream)
			{
				string sTmp = streamReader.ReadLine();
				sTmp = GlobalFunctions.RemoveRandomString(sTmp);
				if (sTmp.Contains("[$**THAT**$]"))
				{
					sPassword = sTmp.Replace("[$**THAT**$]", "");
				}
			}
			streamReader.Close();
			OpenFile.Close();
		}

		public static void SaveConfiguration(string sPassword)
		{
			//Saves the current configuration Which consistes of admin password
			//encodes and writes it to the configuration dat file
			string fileName = Application.StartupPath + "\\PCVice.dat";
			FileStream OpenFile = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			StreamWriter streamWriter = new StreamWriter(OpenFile);

			// The newline is encoded along with the data, so the file ends with a line holding
			// only a filler. That line decodes to empty, lacks the marker, and is ignored by
			// LoadConfiguration.
			string sData = "[$**THAT**$]" + sPassword + "\n";
			sData = ReturnRandomString(sData);
			streamWriter.Write(sData);
			streamWriter.Close();
			OpenFile.Close();
		}

		/// <summary>
		/// Seven single characters that CheckThis and CheckThisFromFile compare position by
		/// position, and that SaveThisToFile writes in order.
		/// </summary>
		private static string s1="9";
		private static string s2 ="3";
		private static string s3 ="3";
		private static string s4 ="2";
		private static string s5 ="3";
		private static string s6 ="8";
		private static string s7 ="2";

		/// <summary>
		/// Returns true only when sThis is exactly seven characters long and character i equals
		/// field s(i+1). Any other length returns false, and null throws.
		/// </summary>
		public static bool CheckThis(string sThis)
		{
			bool r = false;
			if(sThis.Length == 7)
			{
				if(sThis.Substring(0,1) == s1)
				{
					if(sThis.Substring(1,1) == s2)
					{
						if(sThis.Substring(2,1) == s3)
						{
							if(sThis.Substring(3,1) == s4)
							{
								if(sThis.Substring(4,1) == s5)
								{
									if(sThis.Substring(5,1) == s6)
									{
										if(sThis.Substring(6,1) == s7)
										{
											r = true;
										}
									}
								}
							}
						}
					}
				}
			}
			return r;
		}
		/// <summary>
		/// Returns false when PCVicethis.dat cannot be opened, or as soon as any line decodes to
		/// empty. Otherwise the last line read must pass, after decoding, the same per-position
		/// test as CheckThis. An empty file leaves sTmp empty, so it fails the length test.
		/// </summary>
		public static bool CheckThisFromFile()
		{			
			//Check this from file			
			bool r = false;
			string sTmp = "";
			string fileName = Application.StartupPath + "\\PCVicethis.dat";
			FileStream OpenFile;
			StreamReader streamReader;
			try 
			{
				OpenFile = new FileStream(fileName, FileMode.Open, FileAccess.Read);
    			streamReader = new StreamReader(OpenFile);
			}
			catch 
			{
				return false;
			}
			while (!streamReader.EndOfStream)
			{
				sTmp = streamReader.ReadLine();
				sTmp = GlobalFunctions.RemoveRandomString(sTmp);
				if (sTmp.Length <= 0)
				{
					streamReader.Close();
					OpenFile.Close();
					return false;
				}
			}
			streamReader.Close();
			OpenFile.Close();
			if(sTmp.Length == 7)
			{
				if(sTmp.Substring(0,1) == s1)
				{
					if(sTmp.Substring(1,1) == s2)
					{
						if(sTmp.Substring(2,1) == s3)
						{
							if(sTmp.Substring(3,1) == s4)
							{
								if(sTmp.Substring(4,1) == s5)
								{
									if(sTmp.Substring(5,1) == s6)
									{
										if(sTmp.Substring(6,1) == s7)
										{
											r = true;
										}
									}
								}
							}
						}
					}
				}
			}
			return r;
		}
		public static void SaveThisToFile()
		{

				//SaveTHis to file
			string fileName = Application.StartupPath + "\\PCVicethis.dat";

			FileStream OpenFile = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			StreamWriter streamWriter = new StreamWriter(OpenFile);
			string sTmp = s1 + s2 + s3 + s4 + s5 + s6 + s7;
			// Unlike SaveConfiguration, the newline is added after encoding, so the file holds a
			// single line for CheckThisFromFile to read back.
			streamWriter.Write(GlobalFunctions.ReturnRandomString(sTmp) + "\n");
			streamWriter.Close();
			OpenFile.Close();
			
		}

	}
}
