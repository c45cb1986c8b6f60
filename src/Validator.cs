using System.Text.RegularExpressions;

public static class Validator
{
    // one "@", no spaces, and a dot in the domain part
    private static readonly Regex emailRule = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");

    public static bool EmailIsValid(string email)
    {
        return email != null && emailRule.IsMatch(email.Trim());
    }
}
