/*
 * Formats a BigInteger as text with one decimal and a letter for each power of a thousand, from A
 * at 1,000 to H at 10^24, and writes it into a Text. The counter methods store part of a number in
 * the public result fields. The static instance is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class NumberChanger : MonoBehaviour
{
	public static NumberChanger instance; // 아무 스크립트에서 가져와서 사용 가능
	float result_num;
	string num_string;
	string num_name;

	/// <summary>
	/// Each threshold is a thousand times the one before it, and the if chain checks them from
	/// largest to smallest.
	/// </summary>
	BigInteger num_a = new BigInteger("1000"); // A
	BigInteger num_b = new BigInteger("1000000"); // B
	BigInteger num_c = new BigInteger("1000000000"); // C
	BigInteger num_d = new BigInteger("1000000000000"); // D
	BigInteger num_e = new BigInteger("1000000000000000"); // E
	BigInteger num_f = new BigInteger("1000000000000000000"); // F
	BigInteger num_g = new BigInteger("1000000000000000000000"); // G
	BigInteger num_h = new BigInteger("1000000000000000000000000"); // H

	public BigInteger persent_result = new BigInteger("0");
	public BigInteger percent_answer = new BigInteger("0");

	void Awake()
	{
		instance = this;
	}

	public void Changer(string head_string, BigInteger num, Text txter)
	{
		// H is the largest unit, so bigger values just grow: 10^27 becomes 10000, and then
		// "1,000.0H".
		if (num >= num_h)
		{
			// Divides by a tenth of the threshold so that one extra digit survives: 1,234,567 /
			// 100,000 gives 12, and 12 × 0.1 gives "1.2B".
			num /= (num_h / 10);
			num_string = num + string.Empty;
			result_num = float.Parse(num_string);
			result_num *= 0.1f;
			num_name = "H";
			// head_string becomes part of the format string, so it must not contain braces; a null
			// value joins as empty, and MailManager relies on that.
			txter.text = string.Format(head_string + "{0:N1}" + num_name, result_num);
		}
		else if (num >= num_g)
		{
			num /= (num_g / 10);
			num_string = num + string.Empty;
			result_num = float.Parse(num_string);
			result_num *= 0.1f;
			num_name = "G";
			txter.text = string.Format(head_string + "{0:N1}" + num_name, result_num);
		} 
		else if (num >= num_f)
		{
			num /= (num_f / 10);
			num_string = num + string.Empty;
			result_num = float.Parse(num_string);
			result_num *= 0.1f;
			num_name = "F";
			txter.text = string.Format(head_string + "{0:N1}" + num_name, result_num);
		}
		else if (num >= num_e)
		{
			num /= (num_e / 10);
			num_string = num + string.Empty;
			result_num = float.Parse(num_string);
			result_num *= 0.1f;
			num_name = "E";
			txter.text = string.Format(head_string + "{0:N1}" + num_name, result_num);
		}
		else if (num >= num_d)
		{
			num /= (num_d / 10);
			num_string = num + string.Empty;
			result_num = float.Parse(num_string);
			result_num *= 0.1f;
			num_name = "D";
			txter.text = string.Format(head_string + "{0:N1}" + num_name, result_num);
		}
		else if (num >= num_c)
		{
			num /= (num_c / 10);
			num_string = num + string.Empty;
			result_num = float.Parse(num_string);
			result_num *= 0.1f;
			num_name = "C";
			txter.text = string.Format(head_string + "{0:N1}" + num_name, result_num);
		}
		else if (num >= num_b)
		{
			num /= (num_b / 10);
			num_string = num + string.Empty;
			result_num = float.Parse(num_string);
			result_num *= 0.1f;
			num_name = "B";
			txter.text = string.Format(head_string + "{0:N1}" + num_name, result_num);
		}
		else if (num >= num_a)
		{
			num /= (num_a / 10);
			num_string = num + string.Empty;
			result_num = float.Parse(num_string);
			result_num *= 0.1f;
			num_name = "A";
			txter.text = string.Format(head_string + "{0:N1}" + num_name, result_num);
		}
		else
		{
			// Below 1000 the number is printed whole, with no unit.
			txter.text = string.Format(head_string + "{0}", num);
		}
	}

	public void Persent_Counter(BigInteger num, int persent)
	{
		if (persent > 100)
		{
			// Uses integer arithmetic: 250 gives a factor of 2, so the result is num × 2.
			persent_result = num * (persent / 100);
		}
		else if (persent <= 100)
		{
			if (persent <= 0)
			{
				// Zero or negative percentages return early and leave the previous persent_result
				// unchanged.
				return;
			}
			// For example, 30 gives 100 / 30 = 3, so the result is num / 3.
			persent_result = num / (100 / persent);
			Debug.Log(persent_result);
		}
	}

	public void Percent_Counter(BigInteger num, int amount, int lv)
	{
		// amount must be between 1 and 100; for example, amount 10 at lv 3 gives num / 10 × 3.
		percent_answer = num / (100 / amount);
		percent_answer *= lv;
	}

	public void Random_Number_Counter()
	{

	}
}
