/*
 * Loads localized interface text from an XML file named after a language key in the MUI folder
 * under the application's base directory, and stores it in objects that raise change
 * notifications. The static getText and getFontFamily read one attribute of the file's mui_def
 * element without building any state. loadXML fills the instance: it reads the mui_def header,
 * rejects files whose product or version do not match, and then sends each known child group to a
 * readAttr_ method that matches element names to fields. Every group ends in one of the
 * readAttr_text_item overloads, picked by the target's type. Some targets are static fields of
 * global_string, so loading affects state shared beyond this object.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;

namespace galrelio
{
    /// <summary>
    /// Holds one loaded language as public fields, one per screen string; a UI can bind to them
    /// because loading changes their properties in place and never replaces the objects.
    /// </summary>
    public class dataXml_mui
    {
        /// <summary>
        /// Filled from the mui_def root's version, product and FontFamily attributes; loadXML uses
        /// product and version to accept or reject the file.
        /// </summary>
        public dataXml_mui_def m_mui = new dataXml_mui_def();

        public dataXml_mui_text_item m_temp = new dataXml_mui_text_item();
        
        /// <summary>
        /// Day-name texts filled from the job_status group's SUN to SAT children; each keeps Text,
        /// FontSize and FontWeight.
        /// </summary>
        public dataXml_mui_text_item m_job_status_SUN = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_job_status_MON = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_job_status_TUE = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_job_status_WED = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_job_status_THU = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_job_status_FRI = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_job_status_SAT = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_job_status_month = new dataXml_mui_text_item();
        /// <summary>
        /// Unlike its neighbours this is the _1 item type, so loading it also reads a Text_format
        /// attribute.
        /// </summary>
        public dataXml_mui_text_item_1 m_job_status_week = new dataXml_mui_text_item_1();
        public dataXml_mui_text_item m_job_status_year = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_job_status_left_cloud = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_job_status_left_file = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_job_status_left_pc = new dataXml_mui_text_item();


        /// <summary>
        /// Button captions filled from the w_message_box group.
        /// </summary>
        public dataXml_mui_text_item m_w_message_box_OK = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_w_message_box_Cancel = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_w_message_box_Yes = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_w_message_box_No = new dataXml_mui_text_item();

        public dataXml_mui_text_item m_w_missed_backup_Miss_Backup = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_w_missed_backup_Job_name_was_missed_ = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_w_missed_backup_You_have_missed_a_ = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_w_missed_backup_Start_Now = new dataXml_mui_text_item();

        public dataXml_mui_text_item m_w_format_drive_Click_Format_to_ = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_w_format_drive_Format = new dataXml_mui_text_item();
        public dataXml_mui_text_item m_w_format_drive_Skip = new dataXml_mui_text_item();
        /// <summary>
        /// A simple item, so the overload that fills it reads only Text and ignores any FontSize or
        /// FontWeight in the XML.
        /// </summary>
        public dataXml_mui_simple_item m_w_format_drive_Formatting_will_erase_ = new dataXml_mui_simple_item();

        /// <summary>
        /// Tooltip texts, all simple items that hold Text only, filled from the tooltip group's
        /// tooltip_ children.
        /// </summary>
        public dataXml_mui_simple_item m_tooltip_backup = new dataXml_mui_simple_item();
        public dataXml_mui_simple_item m_tooltip_restore = new dataXml_mui_simple_item();
        public dataXml_mui_simple_item m_tooltip_file_restore = new dataXml_mui_simple_item();
        public dataXml_mui_simple_item m_tooltip_image_restore = new dataXml_mui_simple_item();
        public dataXml_mui_simple_item m_tooltip_enable_disable = new dataXml_mui_simple_item();
        public dataXml_mui_simple_item m_tooltip_option = new dataXml_mui_simple_item();
        public dataXml_mui_simple_item m_tooltip_help = new dataXml_mui_simple_item();
        public dataXml_mui_simple_item m_tooltip_minimize = new dataXml_mui_simple_item();
        public dataXml_mui_simple_item m_tooltip_close = new dataXml_mui_simple_item();

        public dataXml_mui_simple_item m_tooltip_status_details = new dataXml_mui_simple_item();

        /// <summary>
        /// Nothing happens here; the field initializers already make every item non-null, so a
        /// binding or readAttr_ call works before any file is loaded.
        /// </summary>
        public dataXml_mui()
        {
        }


        /// <summary>
        /// Returns the mui_def Text attribute of MUI\&lt;str&gt;.xml without touching instance
        /// state; a missing folder, an unreadable file or no mui_def element all give an empty
        /// string.
        /// </summary>
        public static string getText(string str)
        {
            // For str "en" the final path is BaseDirectory + "MUI\en.xml"; str is appended as
            // given, with no check of its characters.
            string base_fileName = AppDomain.CurrentDomain.BaseDirectory + "MUI\\";

            // Only the folder is checked here; a missing file is left to doc.Load, whose exception
            // the catch turns into "".
            if (!Directory.Exists(base_fileName)) return "";
            base_fileName += str + ".xml";


            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities named in the file are not fetched
                // while loading.
                doc.XmlResolver = null;
                doc.Load(base_fileName);

                // Matches mui_def elements anywhere in the document, in document order, and the
                // next line uses only the first.
                XmlNodeList Elem_LIST = doc.GetElementsByTagName("mui_def");

                // GetAttribute gives "" for an absent attribute; an empty list gives a null
                // element here, and the exception that follows lands in the catch.
                return (Elem_LIST[0] as XmlElement).GetAttribute("Text");
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Same lookup as getText but returns the FontFamily attribute, the value readAttr_mui_def
        /// also stores in m_mui.FontFamily.
        /// </summary>
        public static string getFontFamily(string str)
        {
            string base_fileName = AppDomain.CurrentDomain.BaseDirectory + "MUI\\";

            if (!Directory.Exists(base_fileName)) return "";
            base_fileName += str + ".xml";


            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(base_fileName);

                XmlNodeList Elem_LIST = doc.GetElementsByTagName("mui_def");

                return (Elem_LIST[0] as XmlElement).GetAttribute("FontFamily");
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Returns true only when the file loads, its header has the expected product and version
        /// "4", and no exception is thrown while walking the groups. Fields are not reset first, so
        /// an item the file leaves out keeps its value from an earlier load.
        /// </summary>
        public bool loadXML(string str)
        {
            

            string base_fileName = AppDomain.CurrentDomain.BaseDirectory + "MUI\\";

            if (!Directory.Exists(base_fileName)) return false;
            // The key becomes the file name, so "de" loads MUI\de.xml.
            base_fileName += str + ".xml";


            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(base_fileName);

                XmlNodeList Elem_LIST = doc.GetElementsByTagName("mui_def");
                // The header is stored before it is checked, so a rejected file still leaves its
                // version, product and FontFamily in m_mui.
                readAttr_mui_def(Elem_LIST[0] as XmlElement);

                // Both values are compared as exact, case-sensitive strings; a missing attribute
                // reads as "" and fails the check.
                if (m_mui.product != "bunez" || m_mui.version !="4") return false;


                // Unlike the lookup above, this XPath finds mui_def only as the root element; any
                // other root gives null, which throws and returns false.
                XmlNodeList nodeList = doc.SelectSingleNode("mui_def").ChildNodes;
                foreach (XmlNode xn in nodeList)
                {
                    // Each child must be an element: a comment or text node casts to null and the
                    // Name access throws, ending the load in the catch with earlier groups already
                    // applied. Names are matched case-sensitively and unknown groups are skipped.
                    switch ((xn as XmlElement).Name)
                    {
                        case "job_status":
                            readAttr_job_status(xn as XmlElement);
                            break;

                        case "w_message_box":
                            readAttr_w_message_box(xn as XmlElement);
                            break;

                        case "w_missed_backup":
                            readAttr_w_missed_backup(xn as XmlElement);
                            break;

                        case "w_format_drive":
                            readAttr_w_format_drive(xn as XmlElement);
                            break;

                        case "tooltip":
                            readAttr_tooltip(xn as XmlElement);
                            break;
                            
                        case "string":
                            readAttr_string(xn as XmlElement);
                            break;

                        case "tray_string":
                            readAttr_tray_string(xn as XmlElement);
                            break;
                    }
                }

                      
                          
            }
            catch (Exception)
            {
                // Whatever was assigned before the failure stays in the fields and in
                // global_string; nothing is rolled back.
                return false;
            }

            // Reached only when every child was walked without an exception; unknown group or item
            // names do not count as failures.
            return true;
        }
        /// <summary>
        /// Each absent attribute becomes "", so a header without FontFamily clears a value set by
        /// an earlier load.
        /// </summary>
        protected void readAttr_mui_def(XmlElement read)
        {
            m_mui.version = read.GetAttribute("version");
            m_mui.product = read.GetAttribute("product");
            m_mui.FontFamily = read.GetAttribute("FontFamily");
        }
        
        /// <summary>
        /// Each recognized child fills one field; if a name repeats, the later element wins because
        /// its values overwrite the earlier ones.
        /// </summary>
        protected void readAttr_job_status(XmlElement read)
        {
            XmlNodeList nodeList = read.ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                switch ((xn as XmlElement).Name)
                {
                    case "SUN":
                        readAttr_text_item(ref m_job_status_SUN, xn as XmlElement);
                        break;
                    case "MON":
                        readAttr_text_item(ref m_job_status_MON, xn as XmlElement);
                        break;
                    case "TUE":
                        readAttr_text_item(ref m_job_status_TUE, xn as XmlElement);
                        break;
                    case "WED":
                        readAttr_text_item(ref m_job_status_WED, xn as XmlElement);
                        break;
                    case "THU":
                        readAttr_text_item(ref m_job_status_THU, xn as XmlElement);
                        break;
                    case "FRI":
                        readAttr_text_item(ref m_job_status_FRI, xn as XmlElement);
                        break;
                    case "SAT":
                        readAttr_text_item(ref m_job_status_SAT, xn as XmlElement);
                        break;
                    case "Month":
                        readAttr_text_item(ref m_job_status_month, xn as XmlElement);
                        break;
                    case "Week":
                        // m_job_status_week is the _1 type, so overload resolution picks the
                        // version that also reads Text_format.
                        readAttr_text_item(ref m_job_status_week, xn as XmlElement);
                        break;
                    case "Year":
                        readAttr_text_item(ref m_job_status_year, xn as XmlElement);
                        break;
                    case "status_left_cloud":
                        readAttr_text_item(ref m_job_status_left_cloud, xn as XmlElement);
                        break;
                    case "status_left_file":
                        readAttr_text_item(ref m_job_status_left_file, xn as XmlElement);
                        break;
                    case "status_left_pc":
                        readAttr_text_item(ref m_job_status_left_pc, xn as XmlElement);
                        break;

                    // Unrecognized children are ignored without error.
                    default:
                        
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the four message box captions by element name; other children are skipped.
        /// </summary>
        protected void readAttr_w_message_box(XmlElement read)
        {
            XmlNodeList nodeList = read.ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                switch ((xn as XmlElement).Name)
                {
                    case "OK":
                        readAttr_text_item(ref m_w_message_box_OK, xn as XmlElement);
                        break;
                    case "Cancel":
                        readAttr_text_item(ref m_w_message_box_Cancel, xn as XmlElement);
                        break;
                    case "Yes":
                        readAttr_text_item(ref m_w_message_box_Yes, xn as XmlElement);
                        break;
                    case "No":
                        readAttr_text_item(ref m_w_message_box_No, xn as XmlElement);
                        break;
                    default:

                        break;
                }
            }
        }

        /// <summary>
        /// Element names end with the same underscore as the fields, so the XML must use them
        /// exactly as written here.
        /// </summary>
        protected void readAttr_w_missed_backup(XmlElement read)
        {
            XmlNodeList nodeList = read.ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                switch ((xn as XmlElement).Name)
                {
                    case "Miss_Backup":
                        readAttr_text_item(ref m_w_missed_backup_Miss_Backup, xn as XmlElement);
                        break;
                    case "Job_name_was_missed_":
                        readAttr_text_item(ref m_w_missed_backup_Job_name_was_missed_, xn as XmlElement);
                        break;
                    case "You_have_missed_a_":
                        readAttr_text_item(ref m_w_missed_backup_You_have_missed_a_, xn as XmlElement);
                        break;
                    case "Start_Now":
                        readAttr_text_item(ref m_w_missed_backup_Start_Now, xn as XmlElement);
                        break;

                    default:

                        break;
                }
            }
        }

        /// <summary>
        /// Three targets are full text items; the last is a simple item and takes the Text-only
        /// overload.
        /// </summary>
        protected void readAttr_w_format_drive(XmlElement read)
        {
            XmlNodeList nodeList = read.ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                switch ((xn as XmlElement).Name)
                {
                    case "Click_Format_to_":
                        readAttr_text_item(ref m_w_format_drive_Click_Format_to_, xn as XmlElement);
                        break;
                    case "Format":
                        readAttr_text_item(ref m_w_format_drive_Format, xn as XmlElement);
                        break;
                    case "Skip":
                        readAttr_text_item(ref m_w_format_drive_Skip, xn as XmlElement);
                        break;
                    case "Formatting_will_erase_":
                        readAttr_text_item(ref m_w_format_drive_Formatting_will_erase_, xn as XmlElement);
                        break;

                    default:

                        break;
                }
            }
        }

        /// <summary>
        /// Every target is a simple item, so only the Text attribute of each tooltip element is
        /// used.
        /// </summary>
        protected void readAttr_tooltip(XmlElement read)
        {
            XmlNodeList nodeList = read.ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                switch ((xn as XmlElement).Name)
                {
                    case "tooltip_backup":
                        readAttr_text_item(ref m_tooltip_backup, xn as XmlElement);
                        break;
                    case "tooltip_restore":
                        readAttr_text_item(ref m_tooltip_restore, xn as XmlElement);
                        break;
                    case "tooltip_file_restore":
                        readAttr_text_item(ref m_tooltip_file_restore, xn as XmlElement);
                        break;
                    case "tooltip_image_restore":
                        readAttr_text_item(ref m_tooltip_image_restore, xn as XmlElement);
                        break;
                    case "tooltip_enable_disable":
                        readAttr_text_item(ref m_tooltip_enable_disable, xn as XmlElement);
                        break;
                    case "tooltip_option":
                        readAttr_text_item(ref m_tooltip_option, xn as XmlElement);
                        break;
                    case "tooltip_help":
                        readAttr_text_item(ref m_tooltip_help, xn as XmlElement);
                        break;
                    case "tooltip_minimize":
                        readAttr_text_item(ref m_tooltip_minimize, xn as XmlElement);
                        break;

                    case "tooltip_close":
                        readAttr_text_item(ref m_tooltip_close, xn as XmlElement);
                        break;

                    case "tooltip_status_details":
                        readAttr_text_item(ref m_tooltip_status_details, xn as XmlElement);
                        break;

                    default:

                        break;
                }
            }
        }

        /// <summary>
        /// The targets are static fields of global_string, passed by ref, so a load changes those
        /// shared values for every reader, not just this instance.
        /// </summary>
        protected void readAttr_string(XmlElement read)
        {
            XmlNodeList nodeList = read.ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                switch ((xn as XmlElement).Name)
                {
                    case "WARNING":
                        readAttr_text_item(ref global_string.WARNING, xn as XmlElement);
                        break;

                    case "START_BACKUP":
                        readAttr_text_item(ref global_string.START_BACKUP, xn as XmlElement);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// TRAY_STRING_1 to TRAY_STRING_9 map one-to-one onto same-named static fields of
        /// global_string; any other name is ignored.
        /// </summary>
        protected void readAttr_tray_string(XmlElement read)
        {
            XmlNodeList nodeList = read.ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                switch ((xn as XmlElement).Name)
                {
                    case "TRAY_STRING_1":
                        readAttr_text_item(ref global_string.TRAY_STRING_1, xn as XmlElement);
                        break;
                    case "TRAY_STRING_2":
                        readAttr_text_item(ref global_string.TRAY_STRING_2, xn as XmlElement);
                        break;
                    case "TRAY_STRING_3":
                        readAttr_text_item(ref global_string.TRAY_STRING_3, xn as XmlElement);
                        break;
                    case "TRAY_STRING_4":
                        readAttr_text_item(ref global_string.TRAY_STRING_4, xn as XmlElement);
                        break;
                    case "TRAY_STRING_5":
                        readAttr_text_item(ref global_string.TRAY_STRING_5, xn as XmlElement);
                        break;
                    case "TRAY_STRING_6":
                        readAttr_text_item(ref global_string.TRAY_STRING_6, xn as XmlElement);
                        break;
                    case "TRAY_STRING_7":
                        readAttr_text_item(ref global_string.TRAY_STRING_7, xn as XmlElement);
                        break;
                    case "TRAY_STRING_8":
                        readAttr_text_item(ref global_string.TRAY_STRING_8, xn as XmlElement);
                        break;
                    case "TRAY_STRING_9":
                        readAttr_text_item(ref global_string.TRAY_STRING_9, xn as XmlElement);
                        break;

                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// The item is changed through its properties rather than replaced, so listeners on the
        /// existing object receive PropertyChanged for each value that differs.
        /// </summary>
        protected void readAttr_text_item(ref dataXml_mui_text_item item, XmlElement read)
        {
            item.Text = read.GetAttribute("Text");

            // The XML holds a backslash followed by n as two characters; for Text="Line1\nLine2"
            // this yields two lines. GetAttribute never returns null, so Replace is always safe
            // here.
            item.Text = item.Text.Replace("\\n", "\n");

            // Kept as raw strings; no number parsing or checking happens at load time.
            item.FontSize = read.GetAttribute("FontSize");
            item.FontWeight = read.GetAttribute("FontWeight");
        }

        /// <summary>
        /// Same as the overload above plus Text_format, which is stored as read with no newline
        /// replacement.
        /// </summary>
        protected void readAttr_text_item(ref dataXml_mui_text_item_1 item, XmlElement read)
        {
            item.Text = read.GetAttribute("Text");
            item.Text = item.Text.Replace("\\n", "\n");
            item.Text_format = read.GetAttribute("Text_format");

            item.FontSize = read.GetAttribute("FontSize");
            item.FontWeight = read.GetAttribute("FontWeight");
        }

        /// <summary>
        /// Reads only Text; extra attributes on the element are ignored.
        /// </summary>
        protected void readAttr_text_item(ref dataXml_mui_simple_item item, XmlElement read)
        {
            item.Text = read.GetAttribute("Text");

            item.Text = item.Text.Replace("\\n", "\n");
        }

        /// <summary>
        /// Strings are immutable, so this overload needs ref to replace the caller's variable; the
        /// class overloads above never reassign their parameter.
        /// </summary>
        protected void readAttr_text_item(ref String item, XmlElement read)
        {
            item = read.GetAttribute("Text");
            item = item.Replace("\\n", "\n");
        }
    }

    /// <summary>
    /// Header values of a language file, each raising PropertyChanged when set to a different
    /// value.
    /// </summary>
    public class dataXml_mui_def : INotifyPropertyChanged
    {
        private String _version = "";
        public String version
        {
            get { return _version; }
            set
            {
                // Setting an equal value raises no event, so reloading the same file notifies
                // nothing for this property.
                if (value != _version)
                {
                    _version = value;
                    prochanged("version");
                }
            }
        }

        private String _product = "";
        public String product
        {
            get { return _product; }
            set
            {
                if (value != _product)
                {
                    _product = value;
                    prochanged("product");
                }
            }
        }

        private String _FontFamily = "";
        public String FontFamily
        {
            get { return _FontFamily; }
            set
            {
                if (value != _FontFamily)
                {
                    _FontFamily = value;
                    prochanged("FontFamily");
                }
            }
        }

        /// <summary>
        /// Null until a listener subscribes; prochanged checks for that before raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = null;

        /// <summary>
        /// Raises PropertyChanged with the name of the property that changed; each setter calls it
        /// only after storing the new value.
        /// </summary>
        private void prochanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }

    /// <summary>
    /// One display string with its font size and weight, all kept as strings as read from the XML
    /// and each raising PropertyChanged on change.
    /// </summary>
    public class dataXml_mui_text_item : INotifyPropertyChanged
    {
        private String _Text = "";
        public String Text
        {
            get { return _Text; }
            set
            {
                if (value != _Text)
                {
                    _Text = value;
                    prochanged("Text");
                }
            }
        }
      
        private String _FontSize = "";
        public String FontSize
        {
            get { return _FontSize; }
            set
            {
                if (value != _FontSize)
                {
                    _FontSize = value;
                    prochanged("FontSize");
                }
            }
        }

        private String _FontWeight = "";
        public String FontWeight
        {
            get { return _FontWeight; }
            set
            {
                if (value != _FontWeight)
                {
                    _FontWeight = value;
                    prochanged("FontWeight");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged = null;

        private void prochanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }
    /// <summary>
    /// Like dataXml_mui_text_item with one more string, Text_format, read only for the week entry.
    /// </summary>
    public class dataXml_mui_text_item_1 : INotifyPropertyChanged
    {
        private String _Text = "";
        public String Text
        {
            get { return _Text; }
            set
            {
                if (value != _Text)
                {
                    _Text = value;
                    prochanged("Text");
                }
            }
        }
        /// <summary>
        /// Unlike the other backing fields this one starts as null, so the first load raises
        /// PropertyChanged even when the attribute is missing and reads as "".
        /// </summary>
        private String _Text_format;
        public String Text_format
        {
            get { return _Text_format; }
            set
            {
                if (value != _Text_format)
                {
                    _Text_format = value;
                    prochanged("Text_format");
                }
            }
        }

        private String _FontSize = "";
        public String FontSize
        {
            get { return _FontSize; }
            set
            {
                if (value != _FontSize)
                {
                    _FontSize = value;
                    prochanged("FontSize");
                }
            }
        }

        private String _FontWeight = "";
        public String FontWeight
        {
            get { return _FontWeight; }
            set
            {
                if (value != _FontWeight)
                {
                    _FontWeight = value;
                    prochanged("FontWeight");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged = null;

        private void prochanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }

    /// <summary>
    /// Text-only item for strings that take no font settings from the XML, such as the tooltips.
    /// </summary>
    public class dataXml_mui_simple_item : INotifyPropertyChanged
    {
        private String _Text = "";
        public String Text
        {
            get { return _Text; }
            set
            {
                if (value != _Text)
                {
                    _Text = value;
                    prochanged("Text");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged = null;

        private void prochanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }



    /// <summary>
    /// Plain data holder with no behaviour; nKey and sInfo have no initializer, so they start as 0
    /// and null.
    /// </summary>
    public class tray_msg_data
    {
        public Int16 nSID = 0;
        public Int32 nKey;
        public Int32 nJobID = 0;
        public Int32 nType = 0;
        public Int32 nState = 0;
        public Int32 nError = 0;
        public String sInfo;
    }
}
