/*
 * Reads and writes the product-master reply: a status through APICommon.Status, a serialNo, a
 * serverTime and a list of nested Product entries. Parse walks the product array in order and
 * turns each element into a Product through its own Parse. ToJsonObject rebuilds the array from
 * the current list. Every field pairs with an Output flag, and only flagged fields are written, so
 * key presence survives a parse followed by reserialization.
 */
using System.Collections.Generic;

namespace ProductMaster {
  public class Response {
    public Response() {
    }
    public static Response Parse(string jsonText) {
      return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
    }
    public static Response Parse(Boomlagoon.JSON.JSONObject jsonObject) {
      Response response = new Response();
      if (jsonObject.ContainsKey("status")) {
        response.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
        response.statusOutput_ = true;
      }
      if (jsonObject.ContainsKey("serialNo")) {
        // This serialNo is parsed on its own; nothing here compares it with the request's
        // serialNo.
        response.serialNo_ = (int)jsonObject.GetValue("serialNo").Number;
        response.serialNoOutput_ = true;
      }
      if (jsonObject.ContainsKey("product")) {
        Boomlagoon.JSON.JSONArray jsonArray = jsonObject.GetArray("product");
        // A null array leaves productOutput_ false. An empty array still sets it and is written
        // back as an empty array.
        if (jsonArray != null) {
          for (int i=0; i<jsonArray.Length; ++i) {
            Boomlagoon.JSON.JSONValue value = jsonArray[i];
            // Products keep the order of the input array.
            response.product_.Add(Product.Parse(value.Obj));
          }
          response.productOutput_ = true;
        }
      }
      if (jsonObject.ContainsKey("serverTime")) {
        response.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
        response.serverTimeOutput_ = true;
      }
      return response;
    }
    public Boomlagoon.JSON.JSONObject ToJsonObject() {
      Boomlagoon.JSON.JSONObject jsonObject = new Boomlagoon.JSON.JSONObject();
      if (statusOutput_) {
        // Throws a NullReferenceException if SetStatus_ was given null, since the flag is raised
        // either way.
        jsonObject.Add("status", status_.ToJsonObject());
      }
      if (serialNoOutput_) {
        jsonObject.Add("serialNo", serialNo_);
      }
      if (productOutput_) {
        // A new array is built from product_ on each call, so later changes to the list show up in
        // later output.
        Boomlagoon.JSON.JSONArray jsonArray = new Boomlagoon.JSON.JSONArray();
        foreach (Product product in product_) {
          jsonArray.Add(product.ToJsonObject());
        }
        jsonObject.Add("product", jsonArray);
      }
      if (serverTimeOutput_) {
        jsonObject.Add("serverTime", serverTime_);
      }
      return jsonObject;
    }
    public void SetStatus_(APICommon.Status value) {
      statusOutput_ = true;
      status_ = value;
    }
    public APICommon.Status GetStatus_() {
      return status_;
    }
    public void SetSerialNo_(int value) {
      serialNoOutput_ = true;
      serialNo_ = value;
    }
    public int GetSerialNo_() {
      return serialNo_;
    }
    /// <summary>
    /// This is the only public way to raise productOutput_. Products pushed onto the list from
    /// GetProduct_ do not set it.
    /// </summary>
    public void AddProduct_(Product value) {
      productOutput_ = true;
      product_.Add(value);
    }
    /// <summary>
    /// Returns the live list rather than a copy, so edits made through it change what ToJsonObject
    /// writes once the flag is set.
    /// </summary>
    public List<Product> GetProduct_() {
      return product_;
    }
    public void SetServerTime_(long value) {
      serverTimeOutput_ = true;
      serverTime_ = value;
    }
    public long GetServerTime_() {
      return serverTime_;
    }

    private APICommon.Status status_;
    private bool statusOutput_ = false;
    private int serialNo_;
    private bool serialNoOutput_ = false;
    private List<Product> product_ = new List<Product>();
    private bool productOutput_ = false;
    private long serverTime_;
    private bool serverTimeOutput_ = false;

    /// <summary>
    /// One element of the product array: a string id plus integer gold, free and price, each
    /// flagged for presence.
    /// </summary>
    public class Product {
      public Product() {
      }
      public static Product Parse(string jsonText) {
        return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
      }
      public static Product Parse(Boomlagoon.JSON.JSONObject jsonObject) {
        Product product = new Product();
        if (jsonObject.ContainsKey("id")) {
          // Here id is read as a string and kept as-is, unlike the numeric ids in the message
          // types, which are cast.
          product.id_ = jsonObject.GetValue("id").Str;
          product.idOutput_ = true;
        }
        if (jsonObject.ContainsKey("gold")) {
          // The int casts drop fractions: for example, a price of 120.5 becomes 120.
          product.gold_ = (int)jsonObject.GetValue("gold").Number;
          product.goldOutput_ = true;
        }
        if (jsonObject.ContainsKey("free")) {
          product.free_ = (int)jsonObject.GetValue("free").Number;
          product.freeOutput_ = true;
        }
        if (jsonObject.ContainsKey("price")) {
          product.price_ = (int)jsonObject.GetValue("price").Number;
          product.priceOutput_ = true;
        }
        return product;
      }
      public Boomlagoon.JSON.JSONObject ToJsonObject() {
        Boomlagoon.JSON.JSONObject jsonObject = new Boomlagoon.JSON.JSONObject();
        if (idOutput_) {
          jsonObject.Add("id", id_);
        }
        if (goldOutput_) {
          jsonObject.Add("gold", gold_);
        }
        if (freeOutput_) {
          jsonObject.Add("free", free_);
        }
        if (priceOutput_) {
          jsonObject.Add("price", price_);
        }
        return jsonObject;
      }
      public void SetId_(string value) {
        idOutput_ = true;
        id_ = value;
      }
      public string GetId_() {
        return id_;
      }
      public void SetGold_(int value) {
        goldOutput_ = true;
        gold_ = value;
      }
      public int GetGold_() {
        return gold_;
      }
      public void SetFree_(int value) {
        freeOutput_ = true;
        free_ = value;
      }
      public int GetFree_() {
        return free_;
      }
      public void SetPrice_(int value) {
        priceOutput_ = true;
        price_ = value;
      }
      public int GetPrice_() {
        return price_;
      }

      private string id_;
      private bool idOutput_ = false;
      private int gold_;
      private bool goldOutput_ = false;
      private int free_;
      private bool freeOutput_ = false;
      private int price_;
      private bool priceOutput_ = false;

    }
  }
}
