using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class LevelsADebug
{
    readonly ITestOutputHelper o; public LevelsADebug(ITestOutputHelper o) { this.o = o; }
    [Fact] public void Dbg()
    {
        Harness.StartGame();
        var l = Harness.StartLevel(LevelName.Level3);
        var c0 = l.transform.GetChild(0);
        o.WriteLine(c0.name + " " + (c0.GetComponent<DragPanel>() != null) + " childCount " + l.transform.childCount + " active " + l.gameObject.activeInHierarchy);
        var dp = c0.GetComponent<DragPanel>();
        var f = typeof(DragPanel).GetField("m_Trans", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance);
        o.WriteLine("mtrans " + (f.GetValue(dp) == null) + " bound " + dp.m_BoundX + " rt " + (c0.GetComponent<RectTransform>()!=null) + " enabled " + dp.enabled + " " + dp.isActiveAndEnabled);
        var mb = typeof(MonoBehaviour); var bf = System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance;
        o.WriteLine("started " + mb.GetField("m_Started", bf).GetValue(dp) + " awoken " + mb.GetField("m_Awoken", bf).GetValue(dp));
        var list = (System.Collections.IList)typeof(Host).GetField("s_Behaviours", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static).GetValue(null);
        o.WriteLine("registered " + list.Contains(dp) + " count " + list.Count + " l registered " + list.Contains(l));
        o.WriteLine(string.Join("\n", Harness.Errors));
        o.WriteLine(Host.ScreenText());
    }
}
