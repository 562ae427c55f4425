/*
 * Holds the vendor default settings node: terms, discount and custom field label settings, in a
 * shape XmlSerializer writes as named elements. The constructor stamps each instance with its type
 * string and its PeachtreeType code.
 */
using System.Xml;
using System.Xml.Serialization;

namespace PeachTreeNextGen
{
    public class VendorDefault : NodeType
    {
        /// <summary>
        /// Both tags are fixed here, the prefixed type string and PEACHTREE_VENDOR_DEFAULTS (20),
        /// so every instance carries them however its properties are later filled.
        /// </summary>
        public  VendorDefault()
        {
            this.type = "paw:vendor_defaults";
            base.pType = PeachtreeType.PEACHTREE_VENDOR_DEFAULTS;
        }

        [XmlElement("Due_In_Number_Of_Days")]
        public string dueInNoOfDays   {get;set;}

        [XmlElement("COD")]
        public  string cod      {get;set;}
       
        [XmlElement("Prepaid")]
        public  string prepaid  {get;set;}

        [XmlElement("Due_On_Day_Of_Next_Month")]
        public   string dueOnNextMonth      {get;set;}

        [XmlElement("Due_Month_End_Terms")]
        public  string  dueMonthEndTerms        {get;set;}

        [XmlElement("Due_Days")]
        public  string dueDays          {get;set;}

        [XmlElement("Discount_Days")]
        public  string  discountDays    {get;set;}

        /// <summary>
        /// Unlike the string properties, a decimal is always serialized, written as 0 when unset. A
        /// null string property is left out of the output.
        /// </summary>
        [XmlElement("Discount_Percent")]
        public  decimal discountPercent {get;set;}

        [XmlElement("Custom_Field_1_Label")]
        public  string  custField1      { get; set; }

        [XmlElement("Custom_Field_1_Enabled")]
        public string custFieldEnabled1 { get; set; }

        [XmlElement("Custom_Field_2_Label")]
        public  string  custField2      { get; set; }

        [XmlElement("Custom_Field_2_Enabled")]
        public string custFieldEnabled2 { get; set; }

        [XmlElement("Custom_Field_3_Label")]
        public  string  custField3      { get; set; }

        [XmlElement("Custom_Field_3_Enabled")]
        public string custFieldEnabled3 { get; set; }

        [XmlElement("Custom_Field_4_Label")]
        public  string  custField4      { get; set; }

        /// <summary>
        /// The XML name comes from the attribute, so this property writes Custom_Field_4_Enabled
        /// whatever the property itself is called.
        /// </summary>
        [XmlElement("Custom_Field_4_Enabled")]
        public string custFieleEnabled4 { get; set; }

        [XmlElement("Custom_Field_5_Label")]
        public  string  custField5      { get; set; }

        [XmlElement("Custom_Field_5_Enabled")]
        public  string custFieldEnabled5 { get; set; }

        [XmlElement("Terms_String")]
        public string termsString { get; set; }
    }
}
