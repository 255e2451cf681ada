/*
 * A gift window whose info button closes the window; its open button does nothing.
 */
using Data;
using UnityEngine;

namespace Tree
{
    public class TreeGiftWindow : Windows.BaseWindow
	{
		public GameObject InfoBtn;
		public GameObject OpenBtn;

		public void InfoBtnClick()
		{
		    CloseButtonClick();
        }

        public void OpenBtnClick()
        {
        }
	}
}
