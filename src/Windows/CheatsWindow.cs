/*
 * Holds a list of button items and a list of their text controllers, adding no behavior beyond
 * BaseWindow.
 */
using System.Collections.Generic;
using Zenject;

namespace Windows
{
    public class CheatsWindow : BaseWindow
    {
        public List<tk2dUIItem> Buttons;
        
        protected List<TextMeshController> ButtonTexts;

    }
}
