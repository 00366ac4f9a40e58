namespace ValdaRix.Applications.SelraBex
{
   using System;
   using System.Windows.Forms;
   using System.Collections.Generic;

   /// <summary>
   /// ModalityComparer
   /// </summary>
   public class ModalityComparer : IComparer<ToolStripButton>  
   {
     /// <summary>Comparer function to sort modalities in asceding order</summary>
     /// <param name="x">toolstrip 1</param>  
     /// <param name="y">toolstrip 2</param>  
     /// <returns>comparison result of the button texts</returns>  
     public int Compare(ToolStripButton x, ToolStripButton y)
     {
        // Compares the button texts using the current culture. A null x.Text throws, and a null
        // y.Text sorts y first.
        return (x.Text.CompareTo(y.Text));
     }
   }
}
