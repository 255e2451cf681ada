/*
 * Holds the saved tree quests: one timed quest, four usual ones, and the gift-taken and started
 * flags. The private properties fill empty slots on read with TreeQuest.GenerateNew. Each new
 * quest excludes quest types used by the other slots and those kept in LastQuestsConditions, and
 * every quest is then rechecked with CheckTasks. Clearing a quest through a setter saves its types
 * in LastQuestsConditions for the next generation. Every public method goes through these
 * properties, so any call can generate quests and set timedWasGenerated or usualWasGenerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tree;
using UnityEngine;

namespace TreeData
{
	/// <summary>
	/// Class only for quests
	/// </summary>
	public class Tree17QuestsData : IPlayerPrefsData, ITree17QuestsData, ITree17QuestCommonItemData
	{
		public Tree17QuestsData() {}
        
		/// <summary>
		/// Number of usual quest slots used when creating arrays and in the loops.
		/// </summary>
		private const int MaxQuestsCount = 4;

		private Tree17QuestWithTimerData _timerQuestData;
		private Tree17QuestData[] _quests;
		
        [BundleVersion(37)] public bool AreQuestsStarted = false;
		[BundleVersion(37)] public bool IsGiftTaken = false;
        [BundleVersion(37)] public List<TreeQuestType> LastQuestsConditions = new List<TreeQuestType>();
		
        [BundleVersion(37)] 
        private Tree17QuestWithTimerData TimerQuestData
        {
	        get
	        {
		        // While TreeDecorDataView has no instance, this returns null before anything is
		        // generated or checked.
		        if (TreeDecorDataView.Instance == null)
			        return null;
		        // Reset on every read, so it reports only whether this read generated the timed
		        // quest.
		        timedWasGenerated = false;
		        if (_timerQuestData == null)
		        {
			        // The timed quest avoids the last cleared types and every type held by a usual
			        // quest.
			        var except = new List<TreeQuestType>(LastQuestsConditions);
			        if (_quests != null)
			        {
				        foreach (var usualQuest in _quests)
				        {
					        if(usualQuest == null)
						        continue;
					        foreach (var condition in usualQuest.Conditions)
					        {
						        if (!except.Contains(condition.Quest))
							        except.Add(condition.Quest);						        
					        }
				        }
			        }
			        var generatedQuest = TreeQuest.GenerateNew(except, true);
			        if (generatedQuest != null)
			        {
				        _timerQuestData = new Tree17QuestWithTimerData(generatedQuest);
				        timedWasGenerated = true;
			        }
		        }

		        _timerQuestData.CheckTasks();
		        return _timerQuestData;
	        }
	        set
	        {
		        // A null or empty value clears the timed quest after saving its types. Clearing
		        // one with Levels and FinishSeason keeps those two out of the next generated
		        // quest.
		        if (value == null || value.Conditions == null || value.Conditions.Count == 0)
		        {
			        LastQuestsConditions = new List<TreeQuestType> {};
				    if (_timerQuestData != null)
					    foreach (var condition in _timerQuestData.Conditions)
					    {
						    LastQuestsConditions.Add(condition.Quest);
					    }
			        _timerQuestData = null;
		        }
		        else
			        _timerQuestData = value;
	        }
        }

        [BundleVersion(37)]
        private Tree17QuestData[] QuestsData
        {
	        get
	        {
		        if (TreeDecorDataView.Instance == null)
			        return null;
		        usualWasGenerated = false;
		        if (_quests == null)
		        {
			        _quests = new Tree17QuestData[MaxQuestsCount];
		        }
		        for (int i = 0; i < MaxQuestsCount; i++)
		        {
			        if (_quests[i] == null)
			        {
				        // Each empty slot excludes the last cleared types, the other slots and the
				        // timed quest. Because slots fill in order, a quest made earlier in this
				        // loop is excluded for later slots.
				        var except = new List<TreeQuestType>(LastQuestsConditions);
				        for (int j = 0; j < MaxQuestsCount; j++)
				        {
					        if(i == j || _quests[j] == null)
						        continue;
					        foreach (var condition in _quests[j].Conditions)
					        {
						        if (!except.Contains(condition.Quest))
							        except.Add(condition.Quest);
					        }
				        }
				        if (_timerQuestData != null)
				        {
					        foreach (var condition in _timerQuestData.Conditions)
					        {
						        if (!except.Contains(condition.Quest))
							        except.Add(condition.Quest);
					        }
				        }
				        // The second argument is false for usual quests and true for the timed
				        // one.
				        var generatedQuest = TreeQuest.GenerateNew(except, false);
				        if (generatedQuest != null)
				        {
					        _quests[i] = new Tree17QuestData(generatedQuest);
					        usualWasGenerated = true;
				        }
			        }
		        }

		        foreach (var quest in _quests)
		        {
			        quest.CheckTasks();
		        }
		        return _quests;
	        }
	        set
	        {
		        if (value == null || value.Length == 0)
			        _quests = null;
		        else
		        {
			        for (int i = 0; i < value.Length; i++)
			        {
				        // Each null incoming slot replaces LastQuestsConditions with that slot's
				        // current types, so clearing slots 1 and 3 keeps only slot 3's types.
				        if (value[i] == null && _quests.Length > i)
				        {
					        LastQuestsConditions = new List<TreeQuestType>();
					        foreach (var condition in _quests[i].Conditions)
					        {
						        LastQuestsConditions.Add(condition.Quest);
					        }
				        }
			        }
			        _quests = value;
		        }
	        }
        }

        public bool timedWasGenerated { get; private set; }
        public bool usualWasGenerated { get; private set; }
		
		
		/// <summary>
		/// A null argument clears the matching data. Reading QuestsData.Length here can itself
		/// generate quests, and a length mismatch is only logged.
		/// </summary>
		public void SaveQuests(TreeQuestWithTimer timed, TreeQuest[] quests)
		{
			if (timed == null)
				TimerQuestData = null;
			else
				TimerQuestData = new Tree17QuestWithTimerData(timed);

			if (quests == null)
				QuestsData = null;
			else
			{
				if(quests.Length != QuestsData.Length)
					Debug.LogException(new Exception("Tree17QuestsData.Save(): Received " + quests.Length + " quests descriptions, awaiting " + QuestsData.Length));
				// Null entries stay null, so the setter saves the old slot's types and the next
				// read regenerates it.
				var data = new Tree17QuestData[MaxQuestsCount];
				for(int i = 0; i < quests.Length; i++)
				{
					if (quests[i] != null) 
						data[i] = new Tree17QuestData(quests[i]);
					else
						data[i] = null;
				}
				QuestsData = data;
			}
		}
		
		public TreeQuestWithTimer LoadTimed()
		{
			return TimerQuestData.Load();
		}

		public TreeQuest[] LoadUsual() 
		{
			var result = new TreeQuest[MaxQuestsCount];
			for (int i = 0; i < MaxQuestsCount; i++)
			{
				result[i] = QuestsData[i].Load();
			}
			return result;
		}
		
		public void QuestProgress(TreeQuestType quest, int done = 1)
		{
			TimerQuestData.QuestProgress(quest, done);
			foreach (var usualQuest in QuestsData)
			{
				usualQuest.QuestProgress(quest, done);
			}
		}

		/// <summary>
		/// True as soon as the timed quest or any usual quest is completed.
		/// </summary>
		public bool isAnyQuestsCompleted()
		{
			if(TimerQuestData.IsCompleted())
				return true;

			foreach (var usualQuest in QuestsData)
			{
				if (usualQuest.IsCompleted())
					return true;
			}
			
			return false;
		}

		public void OkQuestsCheck()
		{
			var isTimedQuestViral = false;
			foreach (var cond in TimerQuestData.Conditions)
			{
				if (TreeQuest.virals.Contains(cond.Quest))
				{
					isTimedQuestViral = true;
					break;
				}
			}

			// Clearing through the setter saves the viral types so the regenerated timed quest
			// avoids them.
			if (isTimedQuestViral)
				TimerQuestData = null;

			// Indices are collected first because every QuestsData read refills null slots, which
			// would regenerate quests mid-scan.
			var indecesToReset = new List<int>();
			for (int i = 0; i < MaxQuestsCount; i++)
			{
				foreach (var cond in QuestsData[i].Conditions)
				{
					if (TreeQuest.virals.Contains(cond.Quest))
					{
						indecesToReset.Add(i);
						break;
					}
				}
			}

			foreach (var q in indecesToReset)
			{
				// This writes into the array the getter returns, which is _quests itself. The
				// setter is skipped, LastQuestsConditions is not updated, and the next read
				// refills the slot.
				QuestsData[q] = null;
			}
		}
	}
}
