 /*
  * Returns the list of item types a yeti is allowed to stay on.
  */
 using System.Collections.Generic;

 public interface IYetiMechanic 
    {
        List<ItemType> GetItemTypesYetiAllowedToStayOn();
    }
