/*
 * Holds one formatted timestamp, taken when Instance is first read and kept until Reset. Every
 * caller in between gets the same text, in the DateTimeFormat resource's format.
 */
namespace MigrationCore
{
    using System;

    public class DateTimeHelper
    {
        private static DateTimeHelper instance;
        private string datetime;

        private DateTimeHelper()
        {
            datetime = DateTime.Now.ToString(Properties.Resource.DateTimeFormat);
        }

        public static DateTimeHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DateTimeHelper();                    
                }
                return instance;
            }
        }

        public string Datetime { get => datetime; }
        
        public void Reset()
        {
            datetime = DateTime.Now.ToString(Properties.Resource.DateTimeFormat);
        }

    }
}
