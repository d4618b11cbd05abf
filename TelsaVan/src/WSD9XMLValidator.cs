using System;
using System.Xml;
using System.Xml.Schema;
using System.Collections.Generic;

namespace TelsaVan
{
    /// <summary>
    /// Xml Validator
    /// </summary>
    public class WSD9XMLValidator
    {
        /// <summary>
        /// The list belongs to this instance, and each Validate call clears the errors gathered
        /// by the previous call.
        /// </summary>
        private List<ValidationEventArgs> mErrors = new List<ValidationEventArgs>();
        private string mValidateError;
        public List<ValidationEventArgs> Errors
        {
            get
            {
                return mErrors;
            }
        }

        public bool IsFileError()
        {
            // mValidateError is null until Validate runs, and null is not equal to string.Empty,
            // so this reports an error before the first Validate call.
            if (mValidateError == string.Empty)
                return false;
            else
                return true;
        }

        //Schema Validation
        public bool Validate(string projectFileName, string schemaFileName)
        {
            // Validation and schema failures are collected as events in mErrors. Load failures,
            // such as a missing file or malformed XML, are thrown, caught, and kept as a message
            // in mValidateError.
            XmlSchemaSet schema = new XmlSchemaSet();
            mErrors.Clear();
            mValidateError = "";
            try
            {
                //Usage: :Add("target name space", "xsd file path")
                schema.Add("", schemaFileName);

                //Xml Setting for Validation
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = schema;
                settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);
                using (XmlReader getSchema = XmlReader.Create(projectFileName, settings))
                {
                    // The empty loop body exists only to drive Read to the end of the file, which
                    // raises the validation callbacks.
                    do //"Read" reads the file and call callback function whenever it encounters error
                    {
                    } while (getSchema.Read());
                }
                if (mErrors.Count > 0) return false;
                return true;
            }
            catch (Exception ex)
            {
                mValidateError = ex.Message;
                return false;
            }
        }

        //CallBack function Definition
        void ValidationCallBack(object sender, ValidationEventArgs e)
        {
            mErrors.Add(e);
        }
    }
}
