/*
 * Holds string constants: store key strings for several platforms, a promotion name, IAP category
 * names, account upgrade names, and sprite names for token levels and purchase buttons.
 */
using UnityEngine;

public class GlobalReferences{

   
        public const string AMAZON_STORE_IAP_KEY
            = "";

        public const string NOBLES_STORE_IAP_KEY
            = "";
    
        public const string IOS_STORE_IAP_KEY
            = "";

    
	
	public const string IAP_PROMOTIONS_GAME_PURCHASE_BONUS = "promotions_game_purchase_bonus";
	
	public const string IAP_CATEGORY_TOKENS = "iap_category_tokens";
	public const string IAP_CATEGORY_SKINS = "iap_category_skins";
	public const string IAP_CATEGORY_ACCOUNT_UPGRADE = "iap_category_account_upgrade";
	
	public const string IAP_ACCOUNT_UPGRADE_GAME_SESSIONS_50_MAX = "iap_account_upgrade_game_sessions_50_max";
	public const string IAP_ACCOUNT_UPGRADE_GAME_SESSIONS_UNLIMITED = "iap_account_upgrade_game_sessions_unlimited";
	
	/// <summary>
	/// Sprite names for five token levels plus a free token, each referred to by its string name.
	/// </summary>
	public const string IAP_SPRITE_TOKEN_LEVEL_1 = "token_level1";
	public const string IAP_SPRITE_TOKEN_LEVEL_2 = "token_level2";
	public const string IAP_SPRITE_TOKEN_LEVEL_3 = "token_level3";
	public const string IAP_SPRITE_TOKEN_LEVEL_4 = "token_level4";
	public const string IAP_SPRITE_TOKEN_LEVEL_5 = "token_level5";
	public const string IAP_SPRITE_TOKEN_FREE = "token_free";
	
	/// <summary>
	/// Sprite names for the sale tag and for the purchase button background.
	/// </summary>
	public const string IAP_SPRITE_BUTTON_TOKEN_SALE = "sale_tag";
	public const string IAP_SPRITE_BUTTON_TOKEN_PURCHASE = "YellowUI_TopStraight_FullBottomRound";

}
