using System.Collections.Generic;

namespace Dravonix
{
    /// <summary>
    /// Holds every registered bean in registration order; InitAllBeans runs their OnInit in that
    /// order. LeakReportMan walks the beans from here.
    /// </summary>
    public class BeanMan : Singleton<BeanMan>
    {
        [LeakCheckChildren]
        private OrderedDictionary<string, IBeanType> beans = new OrderedDictionary<string, IBeanType>();

        public void RegisterBean(IBeanType bean)
        {
            beans[bean.GetType().Name] = bean;
        }

        public void InitAllBeans()
        {
            foreach (IBeanType bean in beans.Values)
                bean.OnInit();
        }
    }
}
