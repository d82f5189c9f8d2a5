/*
 * Stores five name strings for one person. Each starts as an empty string, so a default instance
 * returns non-null values until the constructor or a setter replaces them.
 */
namespace cyviRix.Prm.AddIns
{
    public class PhysicianClass
    {
        private string m_LastName = "";
        private string m_FirstName = "";
        private string m_MiddleName = "";
        private string m_Title = "";
        private string m_FullName = "";
        #region Constructors (2) 

        public PhysicianClass() { }
        /// <summary>
        /// All five parameters are strings in the order last, first, middle, title, full name, so
        /// swapped arguments compile without complaint.
        /// </summary>
        public PhysicianClass(string last, string first, string middle, string title, string fullname)
        {
            m_LastName = last;
            m_FirstName = first;
            m_MiddleName = middle;
            m_Title = title;
            m_FullName = fullname;
        }
        #endregion

        #region Properties (5) 

        public string FirstName
        {
            get { return this.m_FirstName; }
            set { this.m_FirstName = value; }
        }


        /// <summary>
        /// Kept apart from the name parts and never built from them, so changing LastName,
        /// FirstName, MiddleName or Title leaves FullName as it was.
        /// </summary>
        public string FullName
        {
            get { return this.m_FullName; }
            set { this.m_FullName = value; }
        }


        public string LastName
        {
            get { return this.m_LastName; }
            set { this.m_LastName = value; }
        }


        public string MiddleName
        {
            get { return this.m_MiddleName; }
            set { this.m_MiddleName = value; }
        }


        public string Title
        {
            get { return this.m_Title; }
            set { this.m_Title = value; }
        }

        #endregion
    }
}
