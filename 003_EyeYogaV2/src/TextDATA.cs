/*
 * Holds inspector-assigned license, privacy-policy, product-label and SDK text assets in CN/EN,
 * _ANDROID and _ALB variants. Other code reaches them through the static _INSTANCE.
 */
using UnityEngine;


public class TextDATA : MonoBehaviour
{
    public static TextDATA _INSTANCE;
    public TextAsset LicenseCN;
    public TextAsset LicenseEN;
    public TextAsset LicenseCN_ANDROID;
    public TextAsset LicenseEN_ANDROID;
    public TextAsset PrivacyPolicyCN_ANDROID;
    public TextAsset PrivacyPolicyEN_ANDROID;
    public TextAsset ProductLableCN_ANDROID;
    public TextAsset ProductLableEN_ANDROID;
    public TextAsset LicenseCN_ALB;
    public TextAsset LicenseEN_ALB;
    public TextAsset SDK_ANDROID_CN;
    public TextAsset SDK_ANDROID_EN;

    void Awake()
    {
        // Any later-awakened instance replaces this one, and _INSTANCE is null until some Awake
        // runs.
        _INSTANCE = this;

    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
