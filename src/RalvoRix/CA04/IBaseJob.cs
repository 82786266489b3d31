using System.Collections.Generic;

namespace RalvoRix.CA04
{
    /// <summary>
    /// A job that holds its own queue of strings.
    /// </summary>
    public interface IBaseJob
    {
        /// <summary>
        /// 私有队列
        /// </summary>
        Queue<string> privateQueue { get; set; }
    }
}
