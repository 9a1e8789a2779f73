/*
 * Pushes curveStrength to the global shader float "_CurveStrength" every frame, in the editor as
 * well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WorldCurver : MonoBehaviour {

	[Range(-0.1f, 0.1f)]
	public float curveStrength = 0.01f;

    private int m_CurveStrengthID;

    private void OnEnable()
    {
        m_CurveStrengthID = Shader.PropertyToID("_CurveStrength");
    }

    void Update () {
        Shader.SetGlobalFloat(m_CurveStrengthID, curveStrength);
    }
}
