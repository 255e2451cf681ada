namespace Windows
{
	public enum InfoWindowType
	{
        //Не менять местами
        Mixer,
        /// <summary>
        /// Order fixes the values, Mixer 0 and TutorialEnd 1, so append any new types after them.
        /// </summary>
        TutorialEnd
	}
}
