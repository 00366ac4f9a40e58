namespace ValdaRix.Applications.SelraBex
{
   using System;
   using System.Windows.Forms;
   using System.Drawing;
   using System.Collections.Generic;
   using Wintellect.PowerCollections;
   using System.Text;
   using System.Xml;
   using System.IO;
   using DicomObjects;
   using ValdaRix.Common.Logger;

   /// <summary>
   /// Mitra Objects are stored in a private group of the image data set.
   /// If present, the data is a markup format text string identifying the location
   /// of arrows or text items plus the data specific to that
   /// item such as line weight or font.
   ///
   /// MitraLabel is the base description of one such item.
   /// </summary>
   public class MitraLabel 
   {
     /// <summary>
     /// start location of label
     /// </summary>
     public XYCoords start;

     /// <summary>
     /// constructor
     /// </summary>
     public MitraLabel() { }
   }

   /// <summary>
   /// gets mitra arrow description
   /// </summary>
   public class MitraArrowLabel:MitraLabel
   {
     /// <summary>
     /// line end location
     /// </summary>
     public XYCoords end;
     /// <summary>
     /// weight of arrow line (thickness)
     /// </summary>
     public int weight;
   }

   /// <summary>
   /// Mitra Text Label Defintion
   /// </summary>
   public class MitraTextLabel:MitraLabel
   {
     /// <summary>
     /// text to put into label
     /// </summary>
     public string Text="";
     /// <summary>
     /// font name to use
     /// </summary>
     public string font_name="";
     /// <summary>
     /// justify method
     /// </summary>
     public string justify="";
     /// <summary>
     /// weight of line
     /// </summary>
     public int weight;
     /// <summary>
     /// font point size
     /// </summary>
     public float font_size;
     /// <summary>
     /// best font point size
     /// </summary>
     public float font_point_size;

   }


   /// <summary>
   /// GetMitraLabels reads the Mitra Object element from the DICOM image object
   /// and decodes any text written in markkup format decribing markups to be applied to an
   /// image at display time.
   /// </summary>
   internal class GetMitraLabels
   {
      /// <summary>decoded Mitra labels</summary>
      private List<MitraLabel> _mitraLabels = new List<MitraLabel>();

     /// <summary>
     /// Gets or sets Mitra Label
     /// </summary>  
     /// <value>The MitraLabels property gets/sets the value of the Mitra Labels.</value>
     public List<MitraLabel> MitraLabels
     {
       get { return _mitraLabels; }
       // Replacing the list drops labels already decoded; the getter returns the live list the
       // parsers append to.
       set { _mitraLabels = value; }
     }

      /// <summary>other Mitra objects as tag name and text pairs</summary>
      private List<Pair<string,string>> _otherMitra = new List<Pair<string, string>>();

     /// <summary>
     /// Gets or sets other Mitra
     /// </summary>  
     /// <value>The other Mitra Label property gets/sets label.</value>
     public List<Pair<string, string>> OtherMitraObjects
     {
       get { return _otherMitra; }
       // Replacing the list drops pairs already collected.
       set { _otherMitra = value; }
     }

     /// <summary>
     /// determines if a Mitra Object markup exists
     /// </summary>
     /// <param name="ds">DICOMDataSet for the image</param>
     /// <returns>index of the Mitra Object element, 0 if not present</returns>
     public static int hasMitraObject(DicomDataSet ds)
     {  int index=0;

        // Returns the index of the first odd-group attribute whose text starts with "MITRA
        // OBJECT". A result of 0 means no match, a logged exception, or a match at index 0. The
        // last attribute is never examined because the loop stops at Count - 1.
        try
        {
            // check the elements for Mitra 
            for (int i = 0; i < (ds.Count-1); i++)
            {
               DicomAttribute attr = ds[i];

               // Odd group numbers are DICOM private groups, and only these are searched for the
               // marker.
               if (attr.Group % 2 != 0)
               {
                  // item group is private, exists if bit 0 not set
                  // Check for exact element number matches;

                  DicomAttribute pMitraObjectAttr = ds[attr.Group, attr.Element];

                  if (pMitraObjectAttr.Exists)
                  {
                     if (pMitraObjectAttr.ToString().StartsWith("MITRA OBJECT"))
                     {  index = i;
                        break;
                     }
                  }
               }
            }

        }
        catch (Exception ex)
        {
           // Catch and handle any exceptions that were thrown and not handled.
           DCSLog.LogMessage(DCSLog.LogMessageType.SEV_WARNING, "hadMitraObject",
              string.Format("Caught an exception <<<< {0}", ex.ToString()));
        }
        // Callers pass this value to GetLabels as the start index.
        return index;
     }

     /// <summary>
     /// overloaded function call
     /// </summary>
     /// <param name="ds">DICOMDataSet for the image</param>
     public void GetLabels( DicomDataSet ds)
     {
        // Scans the whole data set from index 0.
        GetLabels(ds, 0);
     }

     /// <summary>
     /// overloaded function gets other labels
     /// </summary>
     /// <param name="ds">DICOM data set</param>
     /// <param name="MarkupLabel">tag name</param>
     public void GetOtherLabels(DicomDataSet ds, string MarkupLabel)
     {
        // Unlike GetLabels, this keeps scanning after a match and collects every block whose
        // marker starts with MarkupLabel. An exception ends the whole scan, but pairs added before
        // it stay in the list.
        try
        {
            // check the elements for Mitra 
            for (int i = 0; i < (ds.Count-1); i++)
            {
               DicomAttribute attr = ds[i];

               if (attr.Group % 2 != 0)
               {
                  // item group is private, exists if bit 0 not set
                  // Check for exact element number matches;

                  DicomAttribute pMitraObjectAttr = ds[attr.Group, attr.Element];

                  if (pMitraObjectAttr.Exists)
                  {
                     if (pMitraObjectAttr.ToString().StartsWith(MarkupLabel))
                     {
                        // Walks the attributes after the marker only while they stay in its group,
                        // so the block's data elements must follow the marker inside that group.
                        for (int inext = i + 1; ds[inext].Group == attr.Group; inext++)
                        {
                           //This block get to the element immediately after the MITRA marker and 
                           //get the textual data from it.  It than parses it
                           if (ds[inext].Element/256 == pMitraObjectAttr.Element)
                           {
                              // Reached only for elements in the block the marker reserves. For
                              // example, marker element 0x0010 reserves 0x1000 to 0x10FF, and
                              // 0x1005 / 256 is 0x10.
                              DicomAttribute markupAttr = ds[inext];

                              List<string> MitraLines;
                              // UN and OB values are decoded from raw bytes as one UTF-8 string,
                              // giving one pair. Any other VR is read as a string list with one
                              // pair per value.
                              if (markupAttr.VR == "UN" || markupAttr.VR == "OB")
                              {
                                 byte[] markupBytes = markupAttr.RawData;
                                 string text = Encoding.UTF8.GetString(markupBytes);
                                 // only one label if is a UN, look to other type for multiple
                                 Pair<string, string> md = new Pair<string,string>(pMitraObjectAttr.Value.ToString(),text);
                                 // The key is the marker's own value, so all pairs from one block
                                 // share it.
                                 _otherMitra.Add(md);
                              }
                              else
                              {
                                 // The cast requires Value to enumerate strings; anything else
                                 // throws and ends the scan.
                                 MitraLines = new List<string>((IEnumerable<string>)markupAttr.Value);
                                 foreach(string text in MitraLines)
                                 {
                                    Pair<string, string> md = new Pair<string,string>(pMitraObjectAttr.Value.ToString(),text);
                                    _otherMitra.Add(md);
                                 }
                              }
                           }
                        }

                     }
                  }
               }
            }

        }
        catch (Exception ex)
        {
           // Catch and handle any exceptions that were thrown and not handled.
           DCSLog.LogMessage(DCSLog.LogMessageType.SEV_WARNING, "GetOtherLabels",
              string.Format("Caught an exception <<<< {0}", ex.ToString()));
        }

     }
     
     /// <summary>
     /// Gets Labelsfrom image data set
     /// </summary>
     /// <param name="ds">Dicom Data Set</param>
     /// <param name="startindex">first index of Mitra object</param>
     public void GetLabels( DicomDataSet ds, int startindex)
     {
        // Labels are appended to MitraLabels, which is never cleared here, so reusing one instance
        // collects labels across data sets. An exception, including malformed XML, is logged and
        // ends the scan, and labels added before it remain.
        try
        {
            // check the elements for Mitra 
            for (int i = startindex; i < (ds.Count-1); i++)
            {
               DicomAttribute attr = ds[i];

               if (attr.Group % 2 != 0)
               {
                  // item group is private, exists if bit 0 not set
                  // Check for exact element number matches;

                  DicomAttribute pMitraObjectAttr = ds[attr.Group, attr.Element];

                  if (pMitraObjectAttr.Exists)
                  {
                     if (pMitraObjectAttr.ToString().StartsWith("MITRA OBJECT"))
                     {
                        for (int inext = i + 1; ds[inext].Group == attr.Group; inext++)
                        {
                           //This block get to the element immediately after the MITRA marker and 
                           //get the textual data from it.  It than parses it
                           if (ds[inext].Element/256 == pMitraObjectAttr.Element)
                           {
                              // Uses the same reserved-block test as GetOtherLabels.
                              DicomAttribute markupAttr = ds[inext];

                              string markupText = "";
                              List<string> MitraLines;
                              // UN and OB are decoded from raw bytes, as in GetOtherLabels; every
                              // other VR is read as a string list.
                              if (markupAttr.VR == "UN" || markupAttr.VR == "OB")
                              {
                                 byte[] markup = markupAttr.RawData;
                                 markupText = Encoding.UTF8.GetString(markup);
                              }
                              else
                              {
                                 MitraLines = new List<string>((IEnumerable<string>)markupAttr.Value);
                                 // Only the first value is parsed. An empty list throws, and the
                                 // exception is logged below.
                                 markupText = MitraLines[0];
                              }

                              XmlTextReader textReader = new XmlTextReader(new StringReader(markupText));
                              // DTDs are skipped and no resolver is set, so the markup cannot pull
                              // in external files or DTD entity declarations.
                              textReader.DtdProcessing = DtdProcessing.Ignore;
                              textReader.XmlResolver = null;
                              XmlReader reader = textReader;
                              reader.MoveToContent();
                              // The result is not checked. Without a markup element the loop below
                              // starts wherever the reader stopped and ends at end of input.
                              reader.ReadToDescendant("markup");

                              // finally, get down to business

                              bool done = false;
                              // The current node is handled before the first Read. Elements other
                              // than line_arrow and text are passed over at any depth, and the
                              // loop stops at the first markup end tag or at end of input.
                              do
                              {
                                   switch (reader.NodeType)
                                   {
                                      case XmlNodeType.Element:

                                          // Handle element...
                                         if (reader.Name.CompareTo("line_arrow") == 0)
                                         {
                                            // The add methods leave the reader on an attribute,
                                            // and the next Read moves on to the node after that
                                            // element.
                                            addArrowLabel(reader);
                                         }
                                         else if (reader.Name.CompareTo("text") == 0)
                                         {
                                            addTextLabel(reader);
                                         }

                                         break;

                                      case XmlNodeType.EndElement:

                                         // Handle end of element...

                                         if (reader.Name.CompareTo("markup") == 0)
                                         {
                                            done = true;
                                         }
                                         break;
                                      }

                              } while ((done == false)&&(reader.Read() == true));

                              reader.Close();
                           }
                        }
                     }
                  }
               }
            }

        }
        catch (Exception ex)
        {
           // Catch and handle any exceptions that were thrown and not handled.
           DCSLog.LogMessage(DCSLog.LogMessageType.SEV_WARNING, "GetLabels",
              string.Format("MITRA OBJECT is not markup XML: {0}", ex.ToString()));
        }

     }

     /// <summary>
     /// adds a mitra arrow head to a DICOM label
     /// </summary>
     /// <param name="alabel">DICOM label to modify</param>
     /// <param name="rout">rectangle bounding the arrow</param>
     public void addArrowHead(DicomLabel alabel, RectangleF rout)
     {
        // Builds the points tail, tip, barb, tip, barb so one polyline draws the shaft and both
        // barbs. Each barb is the tip-to-tail direction turned by plus or minus 0.5 radian and cut
        // to a quarter of the shaft. Example: tail (100,0) and tip (0,0) give length 100 and barb
        // length 25, with barbs at about (21.9, 12.0) and (21.9, -12.0). When tail and tip
        // coincide the length is 0 and the barb coordinates come out NaN.
        PointF[] Pts = new PointF[5];
        float startx, starty;

        float endX = rout.Left;
        float endY = rout.Top;

        float startX = rout.Right;
        float startY = rout.Bottom;

        Pts[0] = new PointF(startX, startY);
        Pts[1] = new PointF(endX, endY);

        float angle = 0.5f;
        double dx = Math.Sqrt((endX - startX) * (endX - startX) +
                                       (endY - startY) * (endY - startY));
        double t = dx * .25;

        startx = (float)(rout.Left - (((endX - startX) * Math.Cos(angle) - (endY - startY) * Math.Sin(angle)) * t) / dx);
        starty = (float)(rout.Top - (((endY - startY) * Math.Cos(angle) + (endX - startX) * Math.Sin(angle)) * t) / dx);

        Pts[2] = new PointF(startx, starty);

        startx = (float)(rout.Left - (((endX - startX) * Math.Cos(-angle) - (endY - startY) * Math.Sin(-angle)) * t) / dx);
        starty = (float)(rout.Top - (((endY - startY) * Math.Cos(-angle) + (endX - startX) * Math.Sin(-angle)) * t) / dx);

        Pts[4] = new PointF(startx, starty);
        // The tip is repeated so the path returns to it before drawing the second barb.
        Pts[3] = Pts[1];

        alabel.AddPoint(Pts[0].X, Pts[0].Y);
        alabel.AddPoint(Pts[1].X, Pts[1].Y);
        alabel.AddPoint(Pts[2].X, Pts[2].Y);
        alabel.AddPoint(Pts[3].X, Pts[3].Y);
        alabel.AddPoint(Pts[4].X, Pts[4].Y);
     }

     /// <summary>
     /// creates a DICOM Label from a markup defining label
     /// </summary>
     /// <param name="LabelDefinition">Mitra Lable definition</param>
     /// <param name="dicomViewer1">DICOM viewer for the label</param>
     /// <param name="img">associated DICOMData</param>
     /// <returns>Datat to view in DICOM viewer</returns>
     public DicomLabel createDicomLabel(MitraLabel LabelDefinition, DicomViewer dicomViewer1, DCSDicomImage img)
     {
        // defaults for labels
        DicomLabel label=null;
        // Uses an exact type match, so subclasses and plain MitraLabel fall through and null is
        // returned.
        if (LabelDefinition.GetType() == typeof(MitraArrowLabel))
        {
           label = new DicomLabel();
           label.Pen = new System.Drawing.Pen(System.Drawing.Color.White, ((MitraArrowLabel)LabelDefinition).weight);
           label.LabelType = DicomObjects.Enums.LabelType.Line;
           label.AutoSize = true;
           label.ScaleMode = DicomObjects.Enums.ScaleMode.Relative;
           label.Left = ((MitraArrowLabel)LabelDefinition).end.X;
           label.Top = ((MitraArrowLabel)LabelDefinition).end.Y;

           // line specific points: the end of the arrow (origin for the area)
           label.AddPoint(label.Left, label.Top);

           // when you draw a label, you must specify the Area and the points list
           RectangleF Area = RectangleF.FromLTRB(((MitraArrowLabel)LabelDefinition).end.X, ((MitraArrowLabel)LabelDefinition).end.Y, ((MitraArrowLabel)LabelDefinition).start.X, ((MitraArrowLabel)LabelDefinition).start.Y);
           label.Area = Area;
           // After addArrowHead the point list is end, start, start, end, barb, end, barb.
           label.AddPoint(((MitraArrowLabel)LabelDefinition).start.X, ((MitraArrowLabel)LabelDefinition).start.Y);

           // addArrowHead takes the tip from Area.Left/Top and the tail from Area.Right/Bottom.
           // FromLTRB keeps that order even when the width or height comes out negative, so
           // normalizing Area would turn the arrow around.
           addArrowHead(label, Area);
          }
        else if (LabelDefinition.GetType() == typeof(MitraTextLabel))
        {
           label = new DicomLabel();

           // set the top label to be text
           label.LabelType = DicomObjects.Enums.LabelType.Text;
           // set to a colored pen instead of plain black
           label.Pen = new Pen(Color.White,((MitraTextLabel)LabelDefinition).weight);
           // can't use the default black brush
           label.TextBrush = new SolidBrush(Color.White);
           label.Text = ((MitraTextLabel)LabelDefinition).Text;
           // mitra markups always in relative coordinates
           label.ScaleMode = DicomObjects.Enums.ScaleMode.Relative;
           label.Left = ((MitraTextLabel)LabelDefinition).start.X;
           label.Top = ((MitraTextLabel)LabelDefinition).start.Y;

           // rotate this label with the image
           label.RotateTextWithImage = true;
           // A positive font_point_size takes priority over font_size. If both are 0 because the
           // attributes were missing, the Font constructor throws ArgumentException, which is not
           // caught here.
           if (((MitraTextLabel)LabelDefinition).font_point_size > 0.0)
           {
              label.Font = new System.Drawing.Font(((MitraTextLabel)LabelDefinition).font_name, ((MitraTextLabel)LabelDefinition).font_point_size);
           }
           else
           {
              label.Font = new System.Drawing.Font(((MitraTextLabel)LabelDefinition).font_name, ((MitraTextLabel)LabelDefinition).font_size);
           }
          
           label.StringFormat.Alignment = StringAlignment.Center;
           label.StringFormat.LineAlignment = StringAlignment.Center;

           // make sure this is auto sized
           label.AutoSize = true;

           // scale the text with the image - requires scalemode as relative
           label.ScaleFontSize = true;
        }

        return label;
     }

     /// <summary>
     /// adds a text label
     /// </summary>
     /// <param name="rdr">xml reader</param>
     private void addTextLabel(XmlReader rdr)
     {
        // create a new message label
        MitraTextLabel atextlabel = new MitraTextLabel();

        // get label attributes
        while (rdr.MoveToNextAttribute())
         {
            // Values are "x,y" integers. A missing comma, or text that Convert.ToInt32 rejects,
            // throws; GetLabels logs it and this label is not added.
            if (rdr.Name.CompareTo("start") == 0)
              {
                  string[] values;
                  values = (rdr.Value).Split(',');
                  atextlabel.start.X = Convert.ToInt32(values[0]);
                  atextlabel.start.Y = Convert.ToInt32(values[1]);
              }
              else if (rdr.Name.CompareTo("weight") == 0)
              {
                  atextlabel.weight = Convert.ToInt32(rdr.Value);
              }  
              else if (rdr.Name.CompareTo("justify") == 0)
              {
                  atextlabel.justify = (rdr.Value);
              }  
              else if (rdr.Name.CompareTo("font_name") == 0)
              {
                  atextlabel.font_name = (rdr.Value);
              }
              else if (rdr.Name.CompareTo("font_size") == 0)
              {
                  atextlabel.font_size = (float)Convert.ToDouble(rdr.Value);
              }
              else if (rdr.Name.CompareTo("font_point_size") == 0)
              {
                  atextlabel.font_point_size = (float)Convert.ToDouble(rdr.Value);
              }
              else if (rdr.Name.CompareTo("text") == 0)
              {
                  atextlabel.Text =  rdr.Value;
              }
           }
           // Attributes not listed above are ignored, and missing ones keep their defaults of 0 or
           // an empty string.
           _mitraLabels.Add(atextlabel);
        }

     /// <summary>
     /// adds an arrow label to the list usde to create labels
     /// </summary>
     /// <param name="rdr">xml reader</param>
     private void addArrowLabel(XmlReader rdr)
     {
        // create a new message label
        MitraArrowLabel aarrowlabel = new MitraArrowLabel();

        // get label attributes
        while (rdr.MoveToNextAttribute())
         {
            // Same "x,y" format and failures as addTextLabel. Attributes left out stay 0, so a
            // missing start or end puts that point at 0,0.
            if (rdr.Name.CompareTo("end") == 0)
              {
                  string[] values;
                  values = (rdr.Value).Split(',');
                  aarrowlabel.end.X = Convert.ToInt32(values[0]);
                  aarrowlabel.end.Y = Convert.ToInt32(values[1]);
              }
              else if (rdr.Name.CompareTo("start") == 0)
              {
                  string[] values;
                  values = (rdr.Value).Split(',');
                  aarrowlabel.start.X = Convert.ToInt32(values[0]);
                  aarrowlabel.start.Y = Convert.ToInt32(values[1]);
              }  
              else if (rdr.Name.CompareTo("weight") == 0)
              {
                  aarrowlabel.weight = Convert.ToInt32(rdr.Value);
              }            
           }
           _mitraLabels.Add(aarrowlabel);
        }
     }
}
