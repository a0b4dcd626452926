using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;


public static class Tools
{

    public static void MakeToast(string info)
    {

        AndroidJavaObject currentActivity =
           new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>
                                     ("currentActivity");
        AndroidJavaClass Toast = new AndroidJavaClass
   ("android.widget.Toast");
        //传到java平台执行代码块
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject toastobject = Toast.CallStatic<AndroidJavaObject>("makeText", currentActivity, info,
                Toast.GetStatic<int>("LENGTH_LONG"));
            toastobject.Call("show");
        }));
    }


    public static string FormatNumber(double number)
    {
        if (number > 999999)
        {
            double 指数部分 = Math.Floor(Math.Log10(Math.Abs(number)));

            double 数字部分 = number / Math.Pow(10, 指数部分);

            string 原样带小数格式化字符串 = 数字部分.ToString("F2");

            return 原样带小数格式化字符串 + "e" + 指数部分;
        }
        else
        {
            return number.ToString("N1");
        }
    }


    public static void FormatImage(Image img)
    {
        //恢复原生尺寸
        img.SetNativeSize();

        //后续操作需要导入的图的Sprite Mode为 single ,Pixel Per Unit 为32
        //保证导入物的 Image Size x,y 都为 1024
        //将导入物的 Filter mode 设为 Bilinear

        //扩大到原来的2倍
        img.rectTransform.sizeDelta = new Vector2(img.rectTransform.sizeDelta.x * 2, img.rectTransform.sizeDelta.y * 2);
    }

    //切换2D图片，切换时替换为动画效果的图
    public static void TimeChangeAnim(SpriteRenderer inSpr,Sprite targetSpr)
    {
        //复制一份自己
        GameObject tmpGo= UnityEngine.GameObject.Instantiate(inSpr.gameObject, inSpr.transform.parent);

        //如果有子类,将子类都删除
        if (tmpGo.transform.childCount > 0)
        {
            for(int i = 0; i < tmpGo.transform.childCount; i++)
            {
                GameObject.Destroy(tmpGo.transform.GetChild(i).gameObject);
            }
        }

        //更新自己
        inSpr.sprite= targetSpr;

        SpriteRenderer sr = tmpGo.GetComponent<SpriteRenderer>();
        sr.sortingOrder = sr.sortingOrder + 10;

        //复制体动画消失效果，并在动画结束时删除复制体
        sr.DOFade(0f,0.7f).OnComplete(() => { GameObject.Destroy(tmpGo); });
    }


    //切换2D图片，切换时替换为动画效果的图
    public static void TimeChangeAnim(SpriteRenderer inSpr, Material targetMat)
    {
        //复制一份自己
        GameObject tmpGo = UnityEngine.GameObject.Instantiate(inSpr.gameObject, inSpr.transform.parent);

        //如果有子类,将子类都删除
        if (tmpGo.transform.childCount > 0)
        {
            for (int i = 0; i < tmpGo.transform.childCount; i++)
            {
                GameObject.Destroy(tmpGo.transform.GetChild(i).gameObject);
            }
        }

        //更新自己
        inSpr.material= targetMat;

        SpriteRenderer sr = tmpGo.GetComponent<SpriteRenderer>();
        sr.sortingOrder = sr.sortingOrder + 10;

        //复制体动画消失效果，并在动画结束时删除复制体
        sr.DOFade(0f, 0.7f).OnComplete(() => { GameObject.Destroy(tmpGo); });
    }


    public static string FormatNumberViaChinese(this double number)
    {

        if (number > 99999999999999)
        {
            double 各部分 = number / 100000000376832;
            return 各部分.ToString("N1") +"百万亿"; 
        }
        else if (number > 999999999999)
        {
            double 各部分 = number / 999999995904;
            return 各部分.ToString("N1") + "万亿";
        }
        else if (number > 9999999999)
        {
            double 各部分 = number / 10000000000;
            return 各部分.ToString("N1") + "百亿";
        }
        else if (number > 99999999)
        {
            double 各部分 = number / 100000000;
            return 各部分.ToString("N1") + "亿";
        }
        else if (number > 999999)
        {
            double 数字部分 = number / 1000000;
            return 数字部分.ToString("N1") + "百万";
        }
        else if (number > 9999)
        {
            double 数字部分 = number / 10000;
            return 数字部分.ToString("N1") + "万";
        }
        else if (number > 99)
        {
            return (number / 100).ToString("N1") + "百";
        }
        else
        {
            return number.ToString("N1");
        }
    }


    /// <summary>
    /// 把一个类实例的同名属性和方法赋值给另一个类实例（必须同名且类型相同）
    /// </summary>
    /// <param name="SrcClass">源类实例對象</param>
    /// <param name="DesClass">目标类实例對象</param>
    /// <param name="convertField">是否自动转换公共字段（真）</param>
    /// <param name="convertProperty">是否自动转换公共属性（真）</param>
    /// <param name="showError">是否显示异常（假）</param>
    public static void ConvertObject(object SrcClass, object DesClass, bool convertField = true, bool convertProperty = true, bool showError = false)
    {
        try
        {
            if (SrcClass == null)
            {
                return;//源类是空引用，没有对象可以赋值
            }
            //--------------处理公共字段-------------------------
            if (convertField)
            {
                System.Reflection.FieldInfo[] fromFieldArray = SrcClass.GetType().GetFields();
                System.Reflection.FieldInfo[] toFieldArray = DesClass.GetType().GetFields();
                if (fromFieldArray.Length != 0 && toFieldArray.Length != 0)
                {
                    foreach (var Sfield in fromFieldArray)
                    {
                        foreach (var DField in toFieldArray)
                        {
                            if (Sfield.Name == DField.Name && Sfield.FieldType == DField.FieldType)
                            {
                                object value = Sfield.GetValue(SrcClass);
                                DField.SetValue(DesClass, value);
                            }
                        }
                    }
                }
            }

            //--------------处理公共属性-------------------------
            if (convertProperty)
            {
                System.Reflection.PropertyInfo[] fromPropertyArray = SrcClass.GetType().GetProperties();
                System.Reflection.PropertyInfo[] toPropertyArray = DesClass.GetType().GetProperties();
                if (fromPropertyArray.Length != 0 && toPropertyArray.Length != 0)
                {
                    foreach (var Sproperty in fromPropertyArray)
                    {
                        foreach (var Dproperty in toPropertyArray)
                        {
                            if (Sproperty.Name == Dproperty.Name && Sproperty.PropertyType == Dproperty.PropertyType && Dproperty.CanWrite == true)
                            {
                                object value = Sproperty.GetValue(SrcClass, null);
                                Dproperty.SetValue(DesClass, value, null);
                            }
                        }
                    }
                }

            }

        }
        catch (Exception ex)
        {
            if (showError == false)
                throw new Exception("Convert Error: Method=ConvertObject, Message=" + ex.Message);
        }
    }

    public static void ConvertObject<T>(T SrcClass, T DesClass, bool convertField = true, bool convertProperty = true, bool showError = false)
    {
        ConvertObject((object)SrcClass, DesClass, convertField, convertProperty, showError);
    }

    //anchor锚点
    public static void AlignUp(Transform _transform)
    {
        _transform.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
        _transform.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
    }

    public static void AlignDown(Transform _transform)
    {
        _transform.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
        _transform.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
    }

    public static void AlignLeft(Transform _transform)
    {
        _transform.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0.5f);
        _transform.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0.5f);
    }

    public static void AlignRight(Transform _transform)
    {
        _transform.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
        _transform.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
    }

    public static void AlignMiddle(Transform _transform)
    {
        _transform.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        _transform.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
    }

    public static void AlignLeftUp(Transform _transform)
    {
        _transform.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 1f);
        _transform.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 1f);
    }

    public static void AlignRightUp(Transform _transform)
    {
        _transform.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 1f);
        _transform.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);
    }

    public static void AlignLeftDown(Transform _transform)
    {
        _transform.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
        _transform.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
    }

    public static void AlignRightDown(Transform _transform)
    {
        _transform.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0f);
        _transform.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0f);
    }




    //成就系统转换用
    public static string ToNeededString(this AchievementEffectType e)
    {
        switch (e)
        {
            case AchievementEffectType.ClickGainValue: return "点击收益";
            case AchievementEffectType.ClickGainRate: return "点击收益增加";
            case AchievementEffectType.AutoGainRate: return "建筑收益增加";
            case AchievementEffectType.OfflineGainTime: return "离线收益时间";
            case AchievementEffectType.TrainingPropA: return "锻炼感性";
            case AchievementEffectType.TrainingPropB: return "锻炼理性";
            case AchievementEffectType.TrainingPropC: return "锻炼力量";
            case AchievementEffectType.InitialPropA: return "初始感性";
            case AchievementEffectType.InitialPropB: return "初始理性";
            case AchievementEffectType.InitialPropC: return "初始力量";
            case AchievementEffectType.WorkGain: return "打工收益";
            case AchievementEffectType.InitialCash: return "初始现金";
            case AchievementEffectType.AllProductPriceRate: return "购买商品价格优惠";
            case AchievementEffectType.BuyBookAllProp: return "购买法书全属性";
            case AchievementEffectType.BuyBookPriceRate: return "购买法书价格优惠";
            case AchievementEffectType.LearnMagicSpeedRate: return "学习魔法效率增加";
            case AchievementEffectType.BuyDayCoinRate: return "购买时间消耗灯泡减少";
            case AchievementEffectType.ChapterStartGain: return "章节开始现金";
            default: return "error";
        }
    }

    //BuildingTapType转换用
    public static string ToNeededString(this BuildingTapType e)
    {
        return "undefiened";
    }

    //章节目标转换用
    public static string ToNeededString(this ChapTarget e)
    {
        switch (e)
        {
            case ChapTarget.Love: return "爱情";
            case ChapTarget.Work: return "工作";
            case ChapTarget.Magic: return "魔法";
            case ChapTarget.Freedom: return "自由";
            default: return "undefined";
        }
    }

    public static string ToNeededString(this PropType e)
    {
        switch (e)
        {
            case PropType.Prop_A: return "<sprite=28>";
            case PropType.Prop_B: return "<sprite=29>";
            case PropType.Prop_C: return "<sprite=30>";
            default: return "error";
        }
    }

    public static string ToNeededString(this string e)
    {
        if (e != null)
        {
            switch (e)
            {
                //建筑字段
                case "nephew": return "侄子";
                case "girl1": return "女1";
                case "chickenMan": return "炸鸡店长";
                //物品字段
                case "flowerA": return "奇怪的花";
                //武器
                case "weaponA": return "法杖A";
                case "weaponB": return "法杖B";
                case "clothA": return "法袍A";
                case "clothB": return "法袍B";
                //魔法
                case "image": return "占扑";
                case "flow": return "浮空术";
                case "basicMagic": return "嘴炮魔法";
                case "fireMagic": return "火球术";
                default:
                    break;

            }
        }

        Debug.LogError(string.Format("不存在该类型Key， 该key为 {0}", e));
        return "无";
    }

    public static string ToNeededString(this LevelOneType e)
    {
        switch (e)
        {
            case LevelOneType.Prop_A: return "感性";
            case LevelOneType.Prop_B: return "理性";
            case LevelOneType.Prop_C: return "力量";
            default: return "undefined";
        }
    }

    public static string ToNeededString(this elmeria.ResourceType e)
    {
        switch (e)
        {
            case elmeria.ResourceType.Good: return "好感";
            case elmeria.ResourceType.Money: return "钱";
            case elmeria.ResourceType.Prop_A: return "<sprite=28>";
            case elmeria.ResourceType.Prop_B: return "<sprite=29>";
            case elmeria.ResourceType.Prop_C: return "<sprite=30>";
            case elmeria.ResourceType.Prop_D: return "耐力";
            case elmeria.ResourceType.KNOWLEDGE: return "<sprite=31>";
            case elmeria.ResourceType.ATTACK: return "魔法攻击";
            case elmeria.ResourceType.EXP: return "<sprite=32>";
            default:
                Debug.LogError(string.Format("不存在该类型 {0}", e));
                return "无(ResourceType ToNeededString)";
        }
    }

}
