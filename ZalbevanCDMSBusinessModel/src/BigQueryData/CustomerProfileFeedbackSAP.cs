/*
 * Holds one customer feedback row together with prediction scores. Each string property that has a
 * backing field turns the exact text "nan" into null when assigned, so that marker never reaches
 * readers. Any other value, including null or "NaN", is stored as given because the comparison is
 * case-sensitive. The numeric and date properties and exe_tenure are plain auto-properties with no
 * such conversion. The BulkModel page wraps a list of these rows.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.BigQueryData
{
    public class CustomerProfileFeedbackSAP
    {
        /// <summary>
        /// Backing fields exist so the setters below can intercept "nan"; each starts as null until
        /// assigned.
        /// </summary>
        private string _Dealer_AO;

        private string _PhoneNumber;

        private string _TM_Email;

        private string _TM_Name;

        private string _Zone_name;

        private string _customer_name;

        private string _dealer_code;

        private string _dealer_location;

        private string _district;

        private string _feedbackstatus;

        private string _state_name;

        private string _tehsil;

        private string _village;

        public string Dealer_AO
        {
            get { return _Dealer_AO; }
            set
            {
                // String == is ordinal and case-sensitive, so only lowercase "nan" is cleared;
                // assigning null also compares unequal and simply stores null.
                if (value == "nan")
                    _Dealer_AO = null;
                else
                    _Dealer_AO = value;
            }
        }

        /// <summary>
        /// The public name Phone_number differs from the field _PhoneNumber; renaming the property
        /// changes the name that name-based serializers or binders match.
        /// </summary>
        public string Phone_number
        {
            get { return _PhoneNumber; }

            set
            {
                if (value == "nan")
                    _PhoneNumber = null;
                else
                    _PhoneNumber = value;
            }
        }

        public string TM_Email
        {
            get { return _TM_Email; }
            set
            {
                if (value == "nan")
                    _TM_Email = null;
                else
                    _TM_Email = value;
            }
        }

        /// <summary>
        /// Plain int with no "nan" handling; a missing value stays 0.
        /// </summary>
        public int TM_Empno { get; set; }

        public string TM_Name
        {
            get { return _TM_Name; }
            set
            {
                if (value == "nan")
                    _TM_Name = null;
                else
                    _TM_Name = value;
            }
        }

        public string Zone_name
        {
            get { return _Zone_name; }
            set
            {
                if (value == "nan")
                    _Zone_name = null;
                else
                    _Zone_name = value;
            }
        }

        public string customer_name
        {
            get { return _customer_name; }
            set
            {
                if (value == "nan")
                    _customer_name = null;
                else
                    _customer_name = value;
            }
        }

        /// <summary>
        /// Unlike the string properties, doubles get no filtering, so an assigned double.NaN is
        /// kept as it is.
        /// </summary>
        public double customer_probability { get; set; }

        public string dealer_code
        {
            get { return _dealer_code; }
            set
            {
                if (value == "nan")
                    _dealer_code = null;
                else
                    _dealer_code = value;
            }
        }

        public string dealer_location
        {
            get { return _dealer_location; }
            set
            {
                if (value == "nan")
                    _dealer_location = null;
                else
                    _dealer_location = value;
            }
        }

        public string district
        {
            get { return _district; }
            set
            {
                if (value == "nan")
                    _district = null;
                else
                    _district = value;
            }
        }

        /// <summary>
        /// The only string property without a backing field, so a "nan" assigned here is stored
        /// unchanged.
        /// </summary>
        public string exe_tenure { get; set; }

        public string feedback_status
        {
            get { return _feedbackstatus; }
            set
            {
                if (value == "nan")
                    _feedbackstatus = null;
                else
                    _feedbackstatus = value;
            }
        }

        /// <summary>
        /// Value type, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime latest_buy_date { get; set; }

        public int mst_customer_id { get; set; }

        /// <summary>
        /// Stored as float while the probabilities are double, so assigning a double here needs an
        /// explicit cast and loses precision.
        /// </summary>
        public float prediction_binary { get; set; }

        public double prediction_probability { get; set; }

        public string state_name
        {
            get { return _state_name; }
            set
            {
                if (value == "nan")
                    _state_name = null;
                else
                    _state_name = value;
            }
        }

        public string tehsil
        {
            get { return _tehsil; }
            set
            {
                if (value == "nan")
                    _tehsil = null;
                else
                    _tehsil = value;
            }
        }

        public string village
        {
            get { return _village; }
            set
            {
                if (value == "nan")
                    _village = null;
                else
                    _village = value;
            }
        }
    }
}
