#!/usr/bin/env bash
# Smoke test of the running site: starts it (site/start.sh) on a new database, then signs in to the dashboard
# through the pages, and posts to the upload handler. Ends with "smoke: N passed, N failed".
set -uo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
site="$root/Sylavel"
base="http://127.0.0.1:54679"
work="$(mktemp -d)"
passed=0 failed=0
check() { if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAILED: $1"; fi; }
field() { grep -o "id=\"$1\" value=\"[^\"]*\"" | sed 's/.*value="//; s/"$//'; }

"$root/site/start.sh" stop
rm -f "$site/App_Data/Sylavel.db"
"$root/site/start.sh" > "$work/start.log" || { cat "$work/start.log"; exit 1; }

init=$(curl -s -X POST -H 'Content-Type: application/json' -d '{}' "$base/WebService/AccountService.asmx/InitAccount")
check "InitAccount answers OK" '[[ "$init" == *'"'"'\"Status\":true'"'"'* ]]'

form=$(curl -s -c "$work/jar" -b "$work/jar" "$base/")
check "/ shows the sign-in form" '[[ "$form" == *txtAccount_C* ]]'
signin() { curl -s -o /dev/null -w '%{redirect_url}' -c "$work/jar" -b "$work/jar" \
    --data-urlencode "__VIEWSTATE=$(echo "$form" | field __VIEWSTATE)" \
    --data-urlencode "__EVENTVALIDATION=$(echo "$form" | field __EVENTVALIDATION)" \
    --data-urlencode "txtAccount_C=host" --data-urlencode "txtPassword_C=$1" --data-urlencode "btnLogin_C=登入" "$base/Login$2"; }
signin wrong "?ReturnUrl=http%3a%2f%2fevil.example%2f" > /dev/null
refused=$(curl -s -o /dev/null -w '%{redirect_url}' -b "$work/jar" "$base/Sylavel/index")
login=$(signin "<default-host-password>" "?ReturnUrl=http%3a%2f%2fevil.example%2f")
check "a wrong password signs no one in; signing in stays on the site, at /Sylavel/index" '[[ "$refused" == */Login?ReturnUrl=* && "$login" == */Sylavel/index ]]'
index=$(curl -s -b "$work/jar" "$base/Sylavel/index")
check "index shows the menu, the account and its role" '[[ "$index" == *工程師設定* && "$index" == *高級設定* && "$index" == *lblAccountName\"\>host* && "$index" == *開發管理員* && "$index" == *ctl06_UserName* ]]'
setting=$(curl -s -b "$work/jar" "$base/Sylavel/Host/Setting")
check "Host/Setting opens" '[[ "$setting" == *高級設定* ]]'
page=$(curl -s -X POST -H 'Content-Type: application/json' -d '{"Json":"{\"Name\":\"頁面設定\",\"Kind\":\"1\",\"Url\":\"/Sylavel/Host/PageSetting\",\"Mode\":\"Append\"}"}' \
    "$base/WebService/HostSettingService.asmx/CreatePage")
top=$(curl -s -b "$work/jar" "$base/Sylavel/Host/PageSetting")
check "a top-level page of the menu opens" '[[ "$page" == *'"'"'\"Status\":true'"'"'* && "$top" == *kt-subheader__title\"\>頁面設定* ]]'
outside=$(curl -s -o /dev/null -w '%{redirect_url}' -b "$work/jar" "$base/Sylavel/Order/OrderList")
check "a page outside the menu goes back to index" '[[ "$outside" == */Sylavel/index ]]'
anonymous=$(curl -s -o /dev/null -w '%{redirect_url}' "$base/Sylavel/index")
check "no session goes to /Login?ReturnUrl=" '[[ "$anonymous" == */Login?ReturnUrl=* ]]'
logout=$(curl -s -o /dev/null -w '%{redirect_url}' -b "$work/jar" --data-urlencode "__VIEWSTATE=$(echo "$index" | field __VIEWSTATE)" \
    --data-urlencode "__EVENTVALIDATION=$(echo "$index" | field __EVENTVALIDATION)" --data-urlencode 'ctl04$btnLogOut=登出' "$base/Sylavel/index")
after=$(curl -s -o /dev/null -w '%{redirect_url}' -b "$work/jar" "$base/Sylavel/index")
check "log-out ends the session" '[[ "$logout" == */Login && "$after" == */Login?ReturnUrl=* ]]'
register=$(curl -s -c "$work/jar2" -b "$work/jar2" "$base/Register")
back=$(curl -s -o /dev/null -w '%{redirect_url}' -b "$work/jar2" --data-urlencode "__VIEWSTATE=$(echo "$register" | field __VIEWSTATE)" \
    --data-urlencode "__EVENTVALIDATION=$(echo "$register" | field __EVENTVALIDATION)" --data-urlencode "btnLogin_C=返回登入" "$base/Register")
check "Register's button goes to /Login" '[[ "$back" == */Login ]]'
database=$(curl -s -o /dev/null -w '%{http_code}' "$base/App_Data/Sylavel.db")
check "App_Data is not served" '[[ "$database" == 404 ]]'
missing=$(curl -s -L "$base/NoSuchPage")
check "a missing page shows the 404 page" '[[ "$missing" == *找不到此頁面* ]]'

printf '\x89PNG\r\n\x1a\n' > "$work/a.png"; echo text > "$work/a.txt"
png=$(curl -s -F "file=@$work/a.png" "$base/WebService/Upload/UserImageUpload.ashx")
guid=$(echo "$png" | sed -n 's/.*"Guid":"\([^"]*\)".*/\1/p')
check "a PNG is stored under TempImages/UserImage" '[[ "$png" == *'"'"'"Status":true'"'"'* && -f "$site/TempImages/UserImage/$guid.png" ]]'
txt=$(curl -s -F "file=@$work/a.txt" "$base/WebService/Upload/UserImageUpload.ashx")
check "a .txt is refused" '[[ "$txt" == *不能上傳此類型檔案* ]]'

mkdir -p "$work/excel/C:/Users/user/Downloads"
bin="$site/bin"
excel=$(cd "$work/excel" && csharp -r:"$bin/Sylavel.Domin.dll" -r:"$bin/RestSharp.dll" -r:"$bin/ExcelDataReader.dll" -e '
    new Sylavel.Domin.Controller.ExcelOperation().OutputExcel();
    var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(System.IO.File.OpenRead("C:/Users/user/Downloads/" + System.DateTime.Now.ToString("yyyy-MM-dd") + ".xlsx"));
    reader.Read(); print(reader.GetString(0));' 2>&1)
check "ExcelOperation.OutputExcel downloads an .xlsx holding abc" '[[ "$excel" == abc* ]]'

"$root/site/start.sh" stop
rm -rf "$work"
echo "smoke: $passed passed, $failed failed"
[ "$failed" -eq 0 ]
