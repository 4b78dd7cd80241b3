/*
 * Holds a unit's team, movement, jump, attack-ID and HP/MP settings for other components to read.
 * Start caches the Animator, loads Resources/CSV/Weapon into a jagged string table split on
 * newlines and commas, then reads columns 1 to 4 of row 1 into locals.
 */
using UnityEngine;

public class Unit : MonoBehaviour {

	Animator anim;
    public int TeamID;

	public float MoveSpeed;
    public float MoveForce;
	public int MaxJump;
	public float JumpForce;

	public int Attack_1_ID;
	public int Attack_2_ID;

    public int maxHP;
    public int maxMP;

    string[][] Array;

	// Use this for initialization
	void Start () {
        
        anim = gameObject.GetComponent<Animator>();
		CSV_Reader ();
        GetWeapon();
       
	}

	/// <summary>
	/// Writes Attack_1_ID into the Animator's "Attack_ID" integer; Start does not call it.
	/// </summary>
	void SetWeapon(){
		anim.SetInteger("Attack_ID", Attack_1_ID);
	}
	
	// Update is called once per frame
	void Update () {

		
	}

	// 從 CSV 檔案中，把資料讀進來
    void CSV_Reader ()
    {
        // 用 Resources 方式把 csv 檔讀取進來        
        TextAsset binData = Resources.Load ("CSV/Weapon", typeof(TextAsset)) as TextAsset;

        // 這邊用 "\n" 這個換行符號來區分不同行的資料
        string[] data = binData.text.Split (new char [] {'\n'});
		print ("Array" + data);
        // 根據資料來源及欄位數量開啟對應的陣列大小 
        Array = new string[data.Length][];
        
        // Lines are split only on '\n', so any '\r' left in the file stays at the end of each
        // line's last field.
        for (int i = 0; i < data.Length; i++) {            
            // 每一行再用逗號去區分不同欄位的資料
            Array [i] = data [i].Split (new char [] {','});           
        }
    }
	
    /// <summary>
    /// Returns string.Empty when the row or column lies past the end of the table; for example, row
    /// 5 of a three-line file gives "".
    /// </summary>
    string GetDataByRowAndCol (int nRow, int nCol)
    {
        // 避免索引出錯，在任一維度下，陣列個數為 0 就回傳空字串 
        if (Array.Length <= 0 || nRow >= Array.Length) {
            return string.Empty;
        }

        if (nCol >= Array [nRow].Length) {
            return string.Empty;
        }

        // 藉由給定的行列資訊來回傳對應的資料
        return Array [nRow] [nCol];
    }

	void GetWeapon(){

		// Row 0 is skipped; these read the second line's columns 1 to 4.
		string level = GetDataByRowAndCol (1, 1);
		string type = GetDataByRowAndCol (1, 2);
		string name = GetDataByRowAndCol (1, 3);
		string fx = GetDataByRowAndCol (1, 4);
	}

	
    void OnTriggerEnter2D(Collider2D col)
    {
    }
}
