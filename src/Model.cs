/*
 * Builds the fixed place tree shown in the picker and keeps it in a static field, so the search
 * reads the same nodes the tree is bound to. GetData must run first; until then GetCurrentData
 * returns null. Each GetData call builds a new tree and replaces the stored one.
 */
using System.Collections.ObjectModel;


namespace AutoCompleteTextBox
{
    public class Model
    {

        /// <summary>
        /// Shared by every caller; set only by GetData.
        /// </summary>
        private static ObservableCollection<HierarchicalCity> lst;

        public static ObservableCollection<HierarchicalCity> GetCurrentData()
        {
            return lst;
        }

        public static ObservableCollection<HierarchicalCity> GetData()
        {
            // The block below only scopes the local variables.
            lst = new ObservableCollection<HierarchicalCity>();
             {

                HierarchicalCity gujarat = new HierarchicalCity("Gujarat");
                gujarat.SubClass.Add(new HierarchicalCity("HimatNagar"));
                gujarat.SubClass.Add(new HierarchicalCity("Ahmedabad"));
                gujarat.SubClass.Add(new HierarchicalCity("Vadodara"));
                gujarat.SubClass.Add(new HierarchicalCity("Surat"));
                gujarat.SubClass.Add(new HierarchicalCity("Rajkot"));
                gujarat.SubClass.Add(new HierarchicalCity("Bhavnagar"));
                gujarat.SubClass.Add(new HierarchicalCity("Jamnagar"));
                
                
                // Bombay is filled before being added to Maharastra, giving a third level: India >
                // Maharastra > Bombay > Thane.
                HierarchicalCity bombay = new HierarchicalCity("Bombay");
                HierarchicalCity maharastra = new HierarchicalCity("Maharastra");
                bombay.SubClass.Add(new HierarchicalCity("Thane"));
                bombay.SubClass.Add(new HierarchicalCity("Borivali"));
                bombay.SubClass.Add(new HierarchicalCity("Andheri"));
                bombay.SubClass.Add(new HierarchicalCity("Bandra"));
                bombay.SubClass.Add(new HierarchicalCity("Powai"));
                bombay.SubClass.Add(new HierarchicalCity("Santacruz"));


                maharastra.SubClass.Add(bombay);
                maharastra.SubClass.Add(new HierarchicalCity("Pune"));
                maharastra.SubClass.Add(new HierarchicalCity("Nagpur"));
                maharastra.SubClass.Add(new HierarchicalCity("Kolhapur"));
                maharastra.SubClass.Add(new HierarchicalCity("Nasik"));
                maharastra.SubClass.Add(new HierarchicalCity("Solapur"));
                maharastra.SubClass.Add(new HierarchicalCity("Hoshiyarpur"));
                
                // India holds Gujarat's seven cities and Maharastra's seven entries, one of them
                // Bombay with six of its own.
                HierarchicalCity india = new HierarchicalCity("India");
                india.SubClass.Add(gujarat);
                india.SubClass.Add(maharastra);

                //USA

                HierarchicalCity usa = new HierarchicalCity("USA");
                HierarchicalCity Texas = new HierarchicalCity("Texas");
                Texas.SubClass.Add(new HierarchicalCity("Huston"));
                Texas.SubClass.Add(new HierarchicalCity("Dallas"));
                usa.SubClass.Add(Texas);



                // The roots are India and USA; USA has one state, Texas, with two cities.
                lst.Add(india);
                lst.Add(usa);

            }
             return lst;

        }
    }
}
