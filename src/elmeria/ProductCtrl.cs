/*
 * Declares a BaseCtrl subclass that adds no members of its own.
 */
namespace elmeria
{
    using UnityEngine;
    using UnityEngine.UI;
    using ZalviRix;

    public class ProductCtrl : BaseCtrl
    {
    }
}
