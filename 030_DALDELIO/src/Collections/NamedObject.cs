/*
 * Holds one name string, set by the constructor and changeable later through Name.
 */
namespace DALDELIO.Collections
{
    public class NamedObject
    {
        private string m_name;

        public string Name 
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public NamedObject(string name)
        {
            Name = name;
        }
    }
}
