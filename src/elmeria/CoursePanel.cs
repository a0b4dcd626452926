/*
 * Lists the active courses. Each time the panel is enabled it hides every row under content, then
 * fills one row for each course that fatherCtrl.ActiveCourses returns. Each SignelCourse row gets
 * its Toggle and its CourseSO before UpdateCourse is called.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalviRix;

namespace elmeria
{
    public class CoursePanel : BaseCtrl
    {
        public Transform content;
        public GameObject courseItem;

        void OnEnable() {
            ReloadPage();
        }
        public void ReloadPage()
        {
            GameManager.Instance.HideAllChildren(content);
            List<CourseSO> allcourse = fatherCtrl.ActiveCourses();

            /*  父控制器获取 course list 
                父控制器加载 激活的课程
             */
            for (int i = 0; i < allcourse.Count; i++)
            {
                SignelCourse singleItem = GameManager.Instance.GetChild(content, i, courseItem).GetComponent<SignelCourse>();
                singleItem.courseToggle = singleItem.GetComponent<UnityEngine.UI.Toggle>();
                singleItem.course = allcourse[i];
                // course must be assigned before UpdateCourse runs.
                singleItem.UpdateCourse();
            }
        }
    }
}
