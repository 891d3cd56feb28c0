/*
 * Extra information for IPlatform.OpenURL; subclasses say what to open instead of a plain URL.
 */
public class OpenURLParameters
{
}
