/*
 * Rebuilds the course list on each reload. All slots under content are hidden, then one slot per
 * active CourseSO is fetched by index. Each slot joins the content's ToggleGroup, so at most one
 * course is selected, and is handed its course to draw.
 */
using elmeria;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class CoursePage : PageBase
    {
        public Transform content;
        public GameObject courseGo;

        public override void ReloadPage()
        {
            base.ReloadPage();

            GameManager.Instance.HideAllChildren(content);
            // Filtering keeps DataManager's order, so slot i shows the i-th active course.
            List<CourseSO> courses = DataManager.Instance.courses.FindAll(x => x.isActive).ToList();
            for (int i = 0; i < courses.Count; i++)
            {
                GameObject child = GameManager.Instance.GetChild(content, i, courseGo);

                SignelCourse signelCourse = child.GetComponent<SignelCourse>();
                signelCourse.courseToggle = child.GetComponent<Toggle>();
                signelCourse.courseToggle.group = content.GetComponent<ToggleGroup>();
                signelCourse.course = courses[i];
                signelCourse.UpdateCourse();
            }
        }
    }
}
