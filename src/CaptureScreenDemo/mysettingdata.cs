/*
 * Plain holder of five public string fields, with no behavior.
 */
using System;

namespace CaptureScreenDemo
{
    public class mysettingdata
    {
        /// <summary>
        /// Each field stays null until assigned.
        /// </summary>
        public String name, path, xgsj, isuse, id;
    }
}
