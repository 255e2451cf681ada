/*
 * Message classes published on the map, one for each button click or request. Each has only a
 * constructor and read-only data. Most carry no payload, so the type alone tells handlers what
 * happened. LevelClicked and SeasonChangeRequested are the only ones that carry values.
 */
namespace Events.MapEvents 
{
	public class ExitButtonClicked
    {
		public ExitButtonClicked()
		{
		}
	}

	public class SettingsButtonClicked
	{
		public SettingsButtonClicked()
		{
		}
	}

	public class QuestButtonClicked
	{
		public QuestButtonClicked()
		{
		}
	}

    public class AdButtonClicked
    {
        public AdButtonClicked()
        {
        }
    }

	public class PostcardsButtonClicked
	{
		public PostcardsButtonClicked()
		{
		}
	}

	public class MailButtonCliked
	{
		public MailButtonCliked()
		{
		}
	}

	/// <summary>
	/// Season and Level are set once in the constructor and cannot be changed afterwards, because
	/// their setters are private.
	/// </summary>
	public class LevelClicked
	{
		public LevelClicked(int season, int level)
		{
			Season = season;
			Level = level;
		}

		public int Season
		{
			get;
			private set;
		}

		public int Level
		{
			get;
			private set;
		}
	}

	public class SeasonChangeRequested
	{
		/// <summary>
		/// True asks for the next season; false presumably asks for the previous one.
		/// </summary>
		public SeasonChangeRequested(bool isNext)
		{
			IsNext = isNext;
		}

		public bool IsNext
		{
			get;
			private set;
		}
	}

	public class ComingSoonButtonRequested
	{
		public ComingSoonButtonRequested()
		{
		}
	}

	public class ClosedSeasonMessageRequested
	{
		public ClosedSeasonMessageRequested()
		{
		}
	}

	public class ComingSoonButtonClicked
	{
		public ComingSoonButtonClicked()
		{
		}
	}

	public class RequestInviteWindow
    {
		public RequestInviteWindow()
		{
		}
	}

	public class RequestOfferWallWindow
	{
		public RequestOfferWallWindow()
		{
		}
	}
}
