using UnityEngine;
using UnityEngine.SceneManagement;
using System;

namespace GameUtil
{
    //-----------------------------------------------
    public class NotEnoughCoinsException : Exception
    {
        //-------------------------------------------
        /// <summary>
        /// constructor.
        /// </summary>
        public NotEnoughCoinsException()
        {

        }
    }

    //-----------------------------------------------
    public class MaxLimitReachedException : Exception
    {
        //-------------------------------------------
        /// <summary>
        /// constructor.
        /// </summary>
        public MaxLimitReachedException()
        {

        }
    }
}
