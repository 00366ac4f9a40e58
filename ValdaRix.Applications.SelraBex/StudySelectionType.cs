namespace ValdaRix.Applications.SelraBex
{
   using System.Collections.Generic;
   using System.Windows.Forms;

   /// <summary>
   /// StudySelectionType
   /// </summary>
   public class StudySelectionType
   {
     // Instance members
     /// <summary>
     /// study UID
     /// </summary>
     private string _studyUID = "";
     /// <summary>
     /// selection state
     /// </summary>
     private bool _selectedSeries;

     /// <summary>
     /// selected series
     /// </summary>
     private List<DataGridViewRow> _seriesSelectedRowCollection = new List<DataGridViewRow>();

     /// <summary>
     /// selected row
     /// </summary>
     private DataGridViewRow _selectedStudyRow = null;

     /// <summary>Gets or sets SeriesSelectedRowCollection</summary>  
     /// <value>The SeriesSelectedRowCollection property gets/sets the selected series rows.</value>
     public List<DataGridViewRow> SeriesSelectedRowCollection
     {
       // Returns the live list, so callers adding or removing rows change this selection directly.
       get { return _seriesSelectedRowCollection; }
       // The setter swaps the whole list, so references taken earlier from the getter keep the old
       // one. Null is stored as given.
       set { _seriesSelectedRowCollection = value;  }
     }
     /// <summary>gets or sets SelectedStudyRow</summary> 
     /// <value>The SelectedStudyRow property gets/sets the selected studies.</value>
     public DataGridViewRow SelectedStudyRow
     {
       // Null until a study row is assigned.
       get { return _selectedStudyRow; }
       set { _selectedStudyRow = value; }
     }

     /// <summary>Gets or sets the StudyUID value</summary>  
     /// <value>The StudyUID property gets/sets the study UID.</value>
     public string StudyUID 
     {
       get { return _studyUID; }
       set { _studyUID = value;  }
     }

     /// <summary>Gets or sets the SelectedSeries value</summary>  
     /// <value>The Selected series flag.</value>
     public bool SelectedSeries
     {
       get { return _selectedSeries; }
       set { _selectedSeries = value;  }
     }
   }
}
