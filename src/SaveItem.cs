using System;

/*
 * One entry of the saved-design list: the design lives in SAVED_DESIGNS/<userName>_<indexName>.xml,
 * shipped in Resources when indexName is below 0, written under Parser.GetDataPath() when above.
 */
public class SaveItem
{
    public DateTime date;
    public int indexName;
    public string userName;
}
