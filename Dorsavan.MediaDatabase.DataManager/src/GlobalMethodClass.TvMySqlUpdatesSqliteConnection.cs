/*
 * Edits TV guide programs, schedules, cancelled-schedule rows, recording settings and channel
 * flags through a MySQL entity context, and also creates, exposes and releases a second context of
 * type MpTvDbSQL. Each MySQL method opens a new context with ConnectSQL and stores it in the
 * shared mpTvDbMySQL field for the length of a using block. It sets a 900-second command timeout,
 * loads the matching rows into lists, changes the tracked entities and calls SaveChanges before
 * the block disposes the context. Any failure is rethrown as a new Exception whose message joins
 * the method name, the caught message and its inner exception. All of these methods reassign that
 * one field, so concurrent calls on one instance share it.
 */
using Dorsavan.MediaDatabase.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorsavan.MediaDatabase.DataManager {
	public partial class GlobalMethodClass : IDisposable {
		/// <summary>
		/// Treats pParameter as a semicolon-separated list of prefixes and runs one full pass, on
		/// its own connection, for each prefix. The pass strips the prefix from TV program titles
		/// and moves it to the front of the description. It also joins titles cut off with "..." to
		/// the text that continues in the description.
		/// </summary>
		public bool RemovePrefixMySQL(string pParameter) {
			bool result = true;
			bool boolUpdate = false;
			int intFindExtensionEnd = -1;
			string strProgramDescription = null;
			string strTempTitle = null;
			string sParameter = null;
			string[] arrayParameter;
			int i = 0;

			// Example: "News:; Live ;" splits into "News:", " Live " and "", and the loop below
			// turns these into the passes "News:" and "Live".
			arrayParameter = pParameter.Split(new char[]
			{
				';'
			});
			if (arrayParameter.Length == 0)
			{
				arrayParameter[0] = pParameter;
			}
			while (i < arrayParameter.Length)
			{
				if (!string.IsNullOrEmpty(arrayParameter[i]))
				{
					arrayParameter[i] = arrayParameter[i].Trim();
				}
				// Checked again after trimming, so entries that were blank or only whitespace,
				// such as " ", are skipped without opening a connection.
				if (!string.IsNullOrEmpty(arrayParameter[i]))
				{
					sParameter = arrayParameter[i];

					try
					{
						using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
						{
							this.mpTvDbMySQL.Database.CommandTimeout = 900;

							// Picks programs on channels with isTv set whose title starts with the
							// prefix or ends with "...". A row can match on either test alone.
							// ToList loads all rows before any of them is edited.
							foreach (program current in (from p in mpTvDbMySQL.programs
														 join s in mpTvDbMySQL.channels on p.idChannel equals s.idChannel
														 where s.isTv == true && (p.title.StartsWith(sParameter) || p.title.EndsWith("..."))
														 select p).ToList<program>())
							{
								// Reset for each row, so the prefix is copied into the description
								// only for rows whose title actually lost it.
								boolUpdate = false;
								if (current.title.StartsWith(sParameter))
								{
									// Example: prefix "News:" turns "News: Evening Report" into
									// "Evening Report".
									current.title = current.title.Substring(sParameter.Length).Trim();
									boolUpdate = true;
								}
								// Tested after the prefix is stripped, so a title that has both
								// the prefix and the trailing "..." gets both changes.
								if (current.title.EndsWith("..."))
								{
									strProgramDescription = null;
									// Example: "The Long..." gives strTempTitle "The Long".
									strTempTitle = current.title.Substring(0, current.title.Length - 3);
									if (current.description.StartsWith("..."))
									{
										strProgramDescription = current.description.Substring(3);
										intFindExtensionEnd = -1;
										// intFindExtensionEnd is where the continuation of the title ends inside
										// the description; a value of 0 or less leaves both title
										// and description as they are.
										intFindExtensionEnd = FindExtensionEnd(strProgramDescription);
										if (intFindExtensionEnd > 0 && !string.IsNullOrEmpty(strProgramDescription.Substring(0, intFindExtensionEnd)))
										{
											// Example: title "The Long..." with description
											// "...Road. A film" becomes "The Long Road" if intFindExtensionEnd
											// points at the '.'.
											current.title = strTempTitle + " " + strProgramDescription.Substring(0, intFindExtensionEnd);
											// With the existing example, intFindExtensionEnd is 4
											// in "Road. A film". If the character at that position
											// is "[", it stays at the head of the new description.
											// Otherwise that character is dropped, so
											// Substring(5).Trim() leaves "A film".
											if (strProgramDescription.Substring(intFindExtensionEnd, 1) == "[")
											{
												strProgramDescription = strProgramDescription.Substring(intFindExtensionEnd).Trim();
											}
											else
											{
												strProgramDescription = strProgramDescription.Substring(intFindExtensionEnd + 1).Trim();
											}
											current.description = strProgramDescription;
										}
									}
								}
								if (boolUpdate)
								{
									current.description = sParameter + " " + current.description;
								}
							}
							// Saved once per prefix, so changes from earlier prefixes are already
							// stored if a later prefix fails.
							mpTvDbMySQL.SaveChanges();
						}
					}
					catch (Exception ex)
					{
						result = false;
						// The original exception is wrapped, so result is never returned as false;
						// callers see either true or an exception.
						throw new Exception(string.Concat(new object[]
						{
							"RemovePrefix: error ",
							ex.Message,
							" ",
							ex.InnerException
						}));
					}
					finally
					{
					}
				}
				i++;
			}
			return result;
		}
		/// <summary>
		/// Deletes the program row with the given id. When no row matches, nothing is changed and
		/// true is returned.
		/// </summary>
		public bool RemoveProgramByIDMySQL(int pProgramID)
		{
			bool result = true;
			List<program> list = null;
			program program = null;
			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					this.mpTvDbMySQL.Database.CommandTimeout = 900;
					list = new List<program>();
					program = new program();

					list = (from p in mpTvDbMySQL.programs
							where p.idProgram == pProgramID
							select p).ToList<program>();

					if (list.Count > 0)
					{
						program = list.First<program>();
						mpTvDbMySQL.programs.Remove(program);
						mpTvDbMySQL.SaveChanges();
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception(string.Concat(new object[]
				{
					"RemoveProgramByID: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
			finally
			{
				list = null;
				program = null;
			}
			return result;
		}
		/// <summary>
		/// Cancels one scheduled airing. If the program has a ScheduleID and the canceledschedules
		/// lookup returns no rows, it adds a cancellation for that channel and start time. It also
		/// sets state to 0 on the program with that id. Both changes are stored by the single
		/// SaveChanges at the end.
		/// </summary>
		public bool RemoveProgramScheduleMySQL(TypeViewProgram pprogram)
		{
			int? nullable = null;
			bool result = true;
			canceledschedule canceledschedule = null;
			List<program> list = null;

			nullable = null;
			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					this.mpTvDbMySQL.Database.CommandTimeout = 900;
					canceledschedule = new canceledschedule();

					if (pprogram.ScheduleID.HasValue && (from p in mpTvDbMySQL.canceledschedules
														 where (p.idSchedule == nullable && p.idChannel == pprogram.ChannelID && p.cancelDateTime == pprogram.StartTime)
														 select p).ToList<canceledschedule>().Count == 0)
					{
						canceledschedule.idSchedule = Convert.ToInt32(pprogram.ScheduleID);
						canceledschedule.idChannel = Convert.ToInt32(pprogram.ChannelID);
						canceledschedule.cancelDateTime = Convert.ToDateTime(pprogram.StartTime);
						mpTvDbMySQL.canceledschedules.Add(canceledschedule);
					}
					list = new List<program>();

					// The state != 0 filter leaves a program that already has state 0 untouched,
					// and its absence from the list is not an error.
					list = (from p in mpTvDbMySQL.programs
							where (p.idProgram == (long?)pprogram.ProgramID && p.state != 0)
							select p).ToList<program>();

					if (list.Count > 0)
					{
						list.First<program>().state = 0;
					}
					mpTvDbMySQL.SaveChanges();
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception(string.Concat(new object[]
				{
					"RemoveProgramSchedule: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
			finally
			{
				canceledschedule = null;
				list = null;
			}
			return result;
		}
		/// <summary>
		/// Batch form of RemoveProgramScheduleMySQL that applies the same two steps to each item in
		/// pProgramList. It calls SaveChanges only once, after the loop, so nothing from the list
		/// is saved if an item fails before that point.
		/// </summary>
		public bool RemoveProgramSchedulesMySQL(List<TypeViewProgram> pProgramList)
		{
			int? nullable = null;
			bool result = true;
			canceledschedule canceledschedule = null;
			List<program> list = null;
			nullable = null;
			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					this.mpTvDbMySQL.Database.CommandTimeout = 900;
					foreach (TypeViewProgram current in pProgramList)
					{
						// A fresh entity is created for each item, so each Add registers a
						// separate cancellation row rather than reusing one object.
						canceledschedule = new canceledschedule();

						if (current.ScheduleID.HasValue && (from p in mpTvDbMySQL.canceledschedules
															where (p.idSchedule == nullable && p.idChannel == current.ChannelID && p.cancelDateTime == current.StartTime)
															select p).ToList<canceledschedule>().Count == 0)
						{
							canceledschedule.idSchedule = Convert.ToInt32(current.ScheduleID);
							canceledschedule.idChannel = Convert.ToInt32(current.ChannelID);
							canceledschedule.cancelDateTime = Convert.ToDateTime(current.StartTime);
							mpTvDbMySQL.canceledschedules.Add(canceledschedule);
						}
						list = new List<program>();

						list = (from p in mpTvDbMySQL.programs
								where (p.idProgram == (long?)current.ProgramID && p.state != 0)
								select p).ToList<program>();

						if (list.Count > 0)
						{
							list.First<program>().state = 0;
						}
					}
					mpTvDbMySQL.SaveChanges();
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception(string.Concat(new object[]
				{
					"RemoveProgramSchedules: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
			finally
			{
				canceledschedule = null;
				list = null;
			}
			return result;
		}
		/// <summary>
		/// For each given schedule id that exists, removes its canceledschedule rows and sets state
		/// 0 on the programs it covered, then removes the schedule. Ids with no schedule row are
		/// skipped. SaveChanges runs once per schedule, so schedules handled earlier stay removed
		/// if a later one fails.
		/// </summary>
		public bool RemoveScheduleMySQL(List<TypeSchedule> pscheduleList)
		{
			bool result = true;
			List<canceledschedule> list = null;
			List<schedule> list2 = null;
			schedule schedule = null;
			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					this.mpTvDbMySQL.Database.CommandTimeout = 900;
					foreach (TypeSchedule schedules in pscheduleList)
					{
						list2 = new List<schedule>();
						schedule = new schedule();

						list2 = (from p in mpTvDbMySQL.schedules
								 where p.id_Schedule == schedules.ScheduleID
								 select p).ToList<schedule>();

						if (list2.Count > 0)
						{
							schedule = list2.First<schedule>();
							list = new List<canceledschedule>();

							list = (from p in mpTvDbMySQL.canceledschedules
									where p.idSchedule == schedules.ScheduleID
									select p).ToList<canceledschedule>();

							if (list.Count > 0)
							{
								foreach (canceledschedule current in list)
								{
									mpTvDbMySQL.canceledschedules.Remove(current);
								}
							}
							// Covered programs are found by channel and by exact title equal to
							// the schedule's programName, not by schedule id. Every program with
							// that name on that channel is cleared.
							using (List<program>.Enumerator enumerator2 = (from p in mpTvDbMySQL.programs
																		   where (p.idChannel == schedule.idChannel && p.title == schedule.programName && p.state != 0)
																		   select p).ToList<program>().GetEnumerator())
							{
								while (enumerator2.MoveNext())
								{
									program current2 = enumerator2.Current;
									current2.state = 0;
								}
							}
							mpTvDbMySQL.schedules.Remove(schedule);
							mpTvDbMySQL.SaveChanges();
						}
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception(string.Concat(new object[]
				{
					"RemoveSchedule: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
			finally
			{
				list2 = null;
				schedule = null;
			}
			return result;
		}
		/// <summary>
		/// Empties the program table with raw SQL and then resets its AUTO_INCREMENT counter.
		/// ExecuteSqlCommand runs each statement immediately, and the fresh context tracks no
		/// entities, so the SaveChanges calls have no pending changes to write.
		/// </summary>
		public bool ResetEPGMySQL()
		{
			bool result = true;

			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					this.mpTvDbMySQL.Database.CommandTimeout = 900;
					mpTvDbMySQL.Database.ExecuteSqlCommand("DELETE from program", new object[0]);
					mpTvDbMySQL.SaveChanges();
					mpTvDbMySQL.Database.ExecuteSqlCommand("ALTER TABLE program AUTO_INCREMENT = 0, algorithm=inplace", new object[0]);
					mpTvDbMySQL.SaveChanges();
					mpTvDbMySQL.Database.ExecuteSqlCommand("ALTER TABLE program AUTO_INCREMENT = 0, algorithm=inplace", new object[0]);
					mpTvDbMySQL.SaveChanges();
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception(string.Concat(new object[]
				{
					"ResetEPG: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
			return result;
		}
		/// <summary>
		/// Overwrites the title, start time, end time and state of the program with that id. An
		/// unknown id changes nothing and still returns true.
		/// </summary>
		public bool SaveProgramMySQL(int pIdprogram, string pTitle, DateTime pStartTime, DateTime pEndTime, int pState)
		{
			bool result = true;
			List<program> list = new List<program>();
			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					this.mpTvDbMySQL.Database.CommandTimeout = 900;
					list = (from p in mpTvDbMySQL.programs
							where p.idProgram == pIdprogram
							select p).ToList<program>();
					if (list.Count > 0)
					{
						program program = list.First<program>();
						program.title = pTitle;
						program.startTime = pStartTime;
						program.endTime = pEndTime;
						program.state = pState;
						mpTvDbMySQL.SaveChanges();
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception(string.Concat(new object[]
				{
					"SaveProgram: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
			finally
			{
				list = null;
			}
			return result;
		}
		/// <summary>
		/// Replaces only endTime of the program with that id. If no row matches, nothing is saved.
		/// </summary>
		public bool SaveProgramEndTimeMySQL(int pIdprogram, DateTime pTime)
		{
			bool result = true;
			List<program> list = new List<program>();
			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					this.mpTvDbMySQL.Database.CommandTimeout = 900;
					list = (from p in mpTvDbMySQL.programs
							where p.idProgram == pIdprogram
							select p).ToList<program>();
					if (list.Count > 0)
					{
						list.First<program>().endTime = pTime;
						mpTvDbMySQL.SaveChanges();
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception(string.Concat(new object[]
				{
					"SaveProgramEndTime: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
			finally
			{
				list = null;
			}
			return result;
		}
		/// <summary>
		/// Replaces only startTime of the program with that id. If no row matches, nothing is
		/// saved.
		/// </summary>
		public bool SaveProgramStartTimeMySQL(int pIdprogram, DateTime pTime)
		{
			bool result = true;
			List<program> list = new List<program>();
			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					this.mpTvDbMySQL.Database.CommandTimeout = 900;

					list = (from p in mpTvDbMySQL.programs
							where p.idProgram == pIdprogram
							select p).ToList<program>();
					if (list.Count > 0)
					{
						list.First<program>().startTime = pTime;
						mpTvDbMySQL.SaveChanges();
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception(string.Concat(new object[]
				{
					"SaveProgramStartTime: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
			finally
			{
				list = null;
			}
			return result;
		}
		/// <summary>
		/// Overload that sets the text fields (title, description, episode name, series and episode
		/// numbers). It leaves times and state as they are.
		/// </summary>
		public bool SaveProgramMySQL(int pIdprogram, string pTitle, string pDescription, string pEpisodeName, string pSeriesNum, string pEpisodeNum)
		{
			bool result = true;
			List<program> list = new List<program>();
			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					this.mpTvDbMySQL.Database.CommandTimeout = 900;

					list = (from p in mpTvDbMySQL.programs
							where p.idProgram == pIdprogram
							select p).ToList<program>();
					if (list.Count > 0)
					{
						program program = list.First<program>();
						program.title = pTitle;
						program.description = pDescription;
						program.episodeName = pEpisodeName;
						program.seriesNum = pSeriesNum;
						program.episodeNum = pEpisodeNum;
						mpTvDbMySQL.SaveChanges();
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception(string.Concat(new object[]
				{
					"SaveProgram: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
			finally
			{
				list = null;
			}
			return result;
		}
		/// <summary>
		/// Copies the global preRecordInterval and postRecordInterval settings onto every schedule
		/// whose scheduleType is not ScheduleType.Once. A schedule is changed only while none of
		/// its recordings has isRecording set.
		/// </summary>
		public bool SynchronizeScheduleMySQL()
		{
			bool result = true;
			List<setting> list = null;
			schedule schedule = null;
			int timePostRec = 0;
			int timePreRec = 0;
			int numRecordingActive = 0;

			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					this.mpTvDbMySQL.Database.CommandTimeout = 900;
					list = new List<setting>();

					list = (from p in mpTvDbMySQL.settings
							where p.tag == "preRecordInterval"
							select p).ToList<setting>();

					if (list.Count > 0)
					{
						// The setting value is trimmed and parsed as an int. A missing setting
						// leaves the interval at 0, and a non-numeric value throws, which the
						// catch block rethrows.
						timePreRec = Convert.ToInt32(list.First<setting>().value.Trim());
					}
					list = new List<setting>();

					list = (from p in mpTvDbMySQL.settings
							where p.tag == "postRecordInterval"
							select p).ToList<setting>();

					if (list.Count > 0)
					{
						timePostRec = Convert.ToInt32(list.First<setting>().value.Trim());
					}
					schedule = new schedule();
					using (List<schedule>.Enumerator enumerator = (from p in mpTvDbMySQL.schedules
																   where p.scheduleType != (int)ScheduleType.Once
																   select p).ToList<schedule>().GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							schedule schedules = enumerator.Current;
							// -1 marks a schedule whose intervals already match, so it skips both
							// the recording count and the update. Example: settings 5 and 10 leave
							// a schedule with 5 and 10 at -1. A schedule with 3 and 10 and one
							// active recording counts 1 and is skipped. With no active recording
							// it counts 0 and gets preRecordInterval 5.
							numRecordingActive = -1;
							schedule = schedules;
							if (schedules.preRecordInterval != timePreRec || schedules.postRecordInterval != timePostRec)
							{
								numRecordingActive = 0;

								using (List<recording>.Enumerator enumerator2 = (from p in mpTvDbMySQL.recordings
																				 where (long)p.idSchedule == schedules.id_Schedule
																				 select p).ToList<recording>().GetEnumerator())
								{
									while (enumerator2.MoveNext())
									{
										if (enumerator2.Current.isRecording)
										{
											numRecordingActive++;
										}
									}
								}
							}
							if (numRecordingActive == 0)
							{
								if (schedules.preRecordInterval != timePreRec)
								{
									schedule.preRecordInterval = timePreRec;
								}
								if (schedules.postRecordInterval != timePostRec)
								{
									schedule.postRecordInterval = timePostRec;
								}
							}
						}
					}
					// One SaveChanges stores the interval changes for all schedules together.
					mpTvDbMySQL.SaveChanges();
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception(string.Concat(new object[]
				{
					"SynchronizeSchedule: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
			finally
			{
				list = null;
				schedule = null;
			}
			return result;
		}
		/// <summary>
		/// Flips grabEpg on each channel whose idChannel is in the list and skips unknown ids. A
		/// channel listed twice is flipped twice and ends where it started. SaveChanges runs after
		/// each channel, so earlier flips persist if a later one fails.
		/// </summary>
		public void ToggleChannelsMySQL(List<TypeChannel> pTypeChannels)
		{
			channel channel = new channel();
			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					mpTvDbMySQL.Database.CommandTimeout = 900;
					using (List<TypeChannel>.Enumerator enumerator = pTypeChannels.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							TypeChannel typechannels = enumerator.Current;
							List<channel> list = new List<channel>();

							list = (from p in mpTvDbMySQL.channels
									where p.idChannel == typechannels.ChannelID
									select p).ToList<channel>();
							if (list.Count > 0)
							{
								channel = list.First<channel>();
								if (channel != null)
								{
									if (channel.grabEpg)
									{
										channel.grabEpg = false;
									}
									else
									{
										channel.grabEpg = true;
									}
									mpTvDbMySQL.SaveChanges();
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Concat(new object[]
				{
					"Togglechannels: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
		}
		/// <summary>
		/// Uses externalId as a favourite marker. It sets the value to null when it is exactly
		/// "Favourite" and to "Favourite" otherwise, so any other externalId value is overwritten.
		/// SaveChanges runs per channel, as in ToggleChannelsMySQL.
		/// </summary>
		public void ToggleFavouriteChannelsMySQL(List<TypeChannel> pTypeChannels)
		{
			channel channel = new channel();
			try
			{
				using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
				{
					mpTvDbMySQL.Database.CommandTimeout = 900;
					using (List<TypeChannel>.Enumerator enumerator = pTypeChannels.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							TypeChannel typechannels = enumerator.Current;
							List<channel> list = new List<channel>();

							list = (from p in mpTvDbMySQL.channels
									where p.idChannel == typechannels.ChannelID
									select p).ToList<channel>();
							if (list.Count > 0)
							{
								channel = list.First<channel>();
								if (channel != null)
								{
									if (channel.externalId == "Favourite")
									{
										channel.externalId = null;
									}
									else
									{
										channel.externalId = "Favourite";
									}
									mpTvDbMySQL.SaveChanges();
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Concat(new object[]
				{
					"ToggleFavouriteChannelsMySQL: error ",
					ex.Message,
					" ",
					ex.InnerException
				}));
			}
		}
		/// <summary>
		/// Reads and writes the mpTvDbSQL field directly. It neither creates nor connects a
		/// context.
		/// </summary>
		public MpTvDbSQL PropMpTvDb
		{
			get
			{
				return mpTvDbSQL;
			}
			set
			{
				mpTvDbSQL = value;
			}
		}
		/// <summary>
		/// Clears the mpTvDbSQL reference, then runs a full garbage collection and waits for
		/// pending finalizers. The value returned is null whether or not a context was held.
		/// </summary>
		public MpTvDbSQL DisConnectMpTvDbSQL()
		{
			if (mpTvDbSQL != null)
			{
				mpTvDbSQL = null;
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
			return mpTvDbSQL;
		}
		/// <summary>
		/// Builds a new context whose connection string is "data source=" followed by
		/// Storage.StorageHelper.Database. Example: "media.db" gives "data source=media.db". The
		/// new context is returned but not stored in mpTvDbSQL, so a caller that needs it there
		/// assigns it through PropMpTvDb.
		/// </summary>
		public MpTvDbSQL ConnectMpTvDbSQL()
		{
			var result = new MpTvDbSQL();
			result.Database.Connection.ConnectionString = string.Format("data source={0}", Storage.StorageHelper.Database);
			result.Database.CommandTimeout = 900;
			return result;
		}
	}
}
