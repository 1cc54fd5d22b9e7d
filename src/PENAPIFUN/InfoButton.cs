/*
 * A WPF button holding an integer given at construction, returned by GetInfo.
 */
using System.Windows.Controls;

namespace PENAPIFUN
{
    public class InfoButton:Button
    {
        public int m_info; 
        public InfoButton(int info)
        {
            m_info = info;
            
        }
        public int GetInfo()
        {
            return m_info;
        }
	}
}
